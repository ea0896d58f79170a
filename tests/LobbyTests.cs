using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Lobby;

public class LobbyTests
{
    [Fact]
    public void DeviceLoginFillsTheAccountAndTheSettings()
    {
        Open();
        Assert.True(ServerSaw("login device_id=" + PlayerPrefs.GetString("device_id")));
        Assert.Equal(1234567, SingletonRecordData<AccountRecord>.record.GetLong("coin"));
        Assert.Equal(6, AppData.SettingsData["vip_table"]["all"].Count);
        Assert.Equal(1234567, LocalData.coin);
    }

    [Fact]
    public void LobbyLabelsShowTheAccountAndFollowIt()
    {
        Open();
        Assert.Equal("1,234,567", Text("Lobby/CoinBar/Amount"));
        Assert.Equal("150 / 600", Text("Lobby/VipStatus/Amount"));
        Assert.Equal(0.25f, GameObject.Find("Lobby/VipStatus/Progress").GetComponent<Slider>().value);
        Assert.Equal("vip_1 vip_2", Sprite("Lobby/VipStatus/VipIconCurrent") + " " + Sprite("Lobby/VipStatus/VipIconNext"));
        Assert.Equal("UID: " + SingletonRecordData<AccountRecord>.ID + " | Version 1.0.0 | test", Text("Lobby/Version"));
        Assert.Equal("Avatars/m001", Sprite("Lobby/Avatar"));

        LocalData.coin += 1000;
        Player.Wait(0.5f);
        Assert.InRange(StringDataExtensionToLong("Lobby/CoinBar/Amount"), 1234568, 1235566);
        Player.Wait(0.6f);
        Assert.Equal("1,235,567", Text("Lobby/CoinBar/Amount"));
        LocalData.coin -= 5000;
        Assert.Equal("1,230,567", Text("Lobby/CoinBar/Amount"));

        AccountData.Update("avatar", "m003");
        Player.Wait(0.1f);
        Assert.Equal("Avatars/m003", Sprite("Lobby/Avatar"));
    }

    static long StringDataExtensionToLong(string path) => NumberExtension.StringDataExtension.ToLong(Text(path));

    [Fact]
    public void BetMovesThroughTheBetListAndStopsAtItsEnds()
    {
        Open();
        Do("click Lobby/Controls/BtnBetDown");
        Assert.Equal("100", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnBetUp", "click Lobby/Controls/BtnBetUp");
        Assert.Equal("1,000", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnMaxBet", "click Lobby/Controls/BtnBetUp");
        Assert.Equal("10,000", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnBetDown");
        Assert.Equal("5,000", Text("Lobby/Controls/Bet"));
    }

    [Fact]
    public void ChatSendsTypedMessagesButNotEmptyOnes()
    {
        Open();
        Do("type Lobby/Chat/Panel/Input hello there");
        Assert.True(ServerSaw("messages content=hello there"));
        int sent = ServerCount("messages");
        Do("type Lobby/Chat/Panel/Input");
        Assert.Equal(sent, ServerCount("messages"));
    }

    [Fact]
    public void ChatRowsGrowTheContentAndTheToggleSlidesThePanel()
    {
        Open();
        Chat chat = Object.FindObjectOfType<Chat>();
        RectTransform content = (RectTransform)chat.Content.transform;
        chat.PostMessage("hi", "m002", "1", "King");
        chat.PostActivity("Double coins today");
        Player.Wait(0.2f);
        Assert.Equal(120, content.sizeDelta.y);
        Assert.Equal("[King]: hi", chat.Content.transform.Find("Message(Clone)/Text").GetComponent<Text>().text);
        Assert.Equal("Avatars/m002", Sprite("Lobby/Chat/Panel/Content/Message(Clone)/Avatar"));
        Do("click Lobby/Chat/Panel/Content/Message(Clone)/Avatar");
        Assert.Equal("UID: 1", Text("UserProfile/Panel/UserID"));

        Do("click Lobby/Chat/BtnToggle");
        Assert.Equal(-400, chat.ChatPanel.transform.localPosition.x, 1);
        Do("click Lobby/Chat/BtnToggle");
        Assert.Equal(-860, chat.ChatPanel.transform.localPosition.x, 1);
    }

    [Fact]
    public void TheExamplePlayerReadsTypedCommands()
    {
        string shown = Output(() =>
        {
            PlayerPrefs.SetString("device_id", System.Guid.NewGuid().ToString());
            Player.Run("Boot", new System.IO.StringReader("show\nclick Lobby/Controls/BtnBetUp\nshow\n"), false);
        });
        Assert.Contains("Amount \"1,234,567\"", shown);
        Assert.Contains("Bet \"100\"", shown);
        Assert.Contains("Bet \"500\"", shown);
    }
}
