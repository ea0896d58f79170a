/*
 * Checks what a new device sees after login: labels that follow account values, the bet stepper,
 * chat sending and layout, and the player that reads commands from text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Lobby;

public class LobbyTests
{
    [Fact]
    public void DeviceLoginFillsTheAccountAndTheLobbyLabelsFollowIt()
    {
        Open();
        Assert.True(ServerSaw("login device_id=" + PlayerPrefs.GetString("device_id")));
        Assert.Equal(6, AppData.SettingsData["vip_table"]["all"].Count);
        Assert.Equal("1,234,567 150 / 600 vip_1 vip_2 Avatars/m001", Text("Lobby/CoinBar/Amount") + " " + Text("Lobby/VipStatus/Amount") + " " + Sprite("Lobby/VipStatus/VipIconCurrent") + " " + Sprite("Lobby/VipStatus/VipIconNext") + " " + Sprite("Lobby/Avatar"));
        // 150 of 600 gives the bar 0.25.
        Assert.Equal(0.25f, GameObject.Find("Lobby/VipStatus/Progress").GetComponent<Slider>().value);
        Assert.Equal("UID: " + SingletonRecordData<AccountRecord>.ID + " | Version 1.0.0 | test", Text("Lobby/Version"));
        LocalData.coin += 1000;
        Player.Wait(0.5f);
        // Half way through the roll-up, the label shows a value strictly between the old and new
        // balances.
        Assert.InRange(NumberExtension.StringDataExtension.ToLong(Text("Lobby/CoinBar/Amount")), 1234568, 1235566);
        Player.Wait(0.6f);
        Assert.Equal("1,235,567", Text("Lobby/CoinBar/Amount"));
        LocalData.coin -= 5000;
        // A drop is shown at once: 1,235,567 − 5,000 = 1,230,567.
        Assert.Equal("1,230,567", Text("Lobby/CoinBar/Amount"));
        AccountData.Update("avatar", "m003");
        Player.Wait(0.1f);
        Assert.Equal("Avatars/m003", Sprite("Lobby/Avatar"));
    }

    [Fact]
    public void BetMovesThroughTheBetListAndStopsAtItsEnds()
    {
        Open();
        Do("click Lobby/Controls/BtnBetDown");
        // Bet down at the start leaves 100, the lowest step; two steps up then go 100, 500, 1,000.
        Assert.Equal("100", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnBetUp", "click Lobby/Controls/BtnBetUp");
        Assert.Equal("1,000", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnMaxBet", "click Lobby/Controls/BtnBetUp");
        // Up at the top step stays at 10,000, and one step down from there gives 5,000.
        Assert.Equal("10,000", Text("Lobby/Controls/Bet"));
        Do("click Lobby/Controls/BtnBetDown");
        Assert.Equal("5,000", Text("Lobby/Controls/Bet"));
    }

    [Fact]
    public void ChatSendsTypedMessagesButNotEmptyOnes()
    {
        Open();
        Do("type Lobby/Chat/Panel/Input hello there");
        int sent = ServerCount("messages content=");
        Do("type Lobby/Chat/Panel/Input");
        // Typing with no text sends nothing, so the count of message requests stays the same.
        Assert.True(ServerSaw("messages content=hello there") && ServerCount("messages content=") == sent);
    }

    [Fact]
    public void ChatRowsGrowTheContentAndTheToggleSlidesThePanel()
    {
        Open();
        Chat chat = Object.FindObjectOfType<Chat>();
        chat.PostMessage("hi", "m002", "1", "King");
        chat.PostActivity("Double coins today");
        Player.Wait(0.2f);
        Assert.Equal(120, ((RectTransform)chat.Content.transform).sizeDelta.y);
        Assert.Equal("[King]: hi Avatars/m002", Text("Lobby/Chat/Panel/Content/Message(Clone)/Text") + " " + Sprite("Lobby/Chat/Panel/Content/Message(Clone)/Avatar"));
        Do("click Lobby/Chat/Panel/Content/Message(Clone)/Avatar");
        Assert.Equal("UID: 1", Text("UserProfile/Panel/UserID"));
        Do("click Lobby/Chat/BtnToggle");
        Assert.Equal(-400, chat.ChatPanel.transform.localPosition.x);
        Do("click Lobby/Chat/BtnToggle");
        // The toggle slides the panel's x between -400 and -860.
        Assert.Equal(-860, chat.ChatPanel.transform.localPosition.x);
    }

    [Fact]
    public void TheExamplePlayerReadsTypedCommands()
    {
        // Run does not go through Open, so the device id is set here to log in as a new user.
        PlayerPrefs.SetString("device_id", System.Guid.NewGuid().ToString());
        string shown = Output(() => Player.Run("Boot", new System.IO.StringReader("show\nclick Lobby/Controls/BtnBetUp\nshow\n"), false));
        Assert.Contains("Amount \"1,234,567\"", shown);
        Assert.True(shown.IndexOf("Bet \"100\"") < shown.IndexOf("Bet \"500\""));
    }
}
