/*
 * Drives the lobby UI end to end through scripted click and type commands, then checks the text,
 * sprites and visibility on screen and the requests the server recorded. Each test calls Open
 * first and builds on the fixed account values it asserts, such as the 1,234,567 coin balance and
 * 20 gems checked in the store test.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;
using static Lobby;

public class WidgetTests
{
    [Fact]
    public void OwnProfileShowsTheAccountAndOpensTheVipTableAndTheEditor()
    {
        Open();
        Do("click Lobby/Avatar");
        // The coin balance is shown shortened as 1.2M.
        Assert.Equal("UID: " + SingletonRecordData<AccountRecord>.ID + " LEVEL: 1 1.2M VIP: Bronze", Text("UserProfile/Panel/UserID") + " " + Text("UserProfile/Panel/Level") + " " + Text("UserProfile/Panel/Coin") + " " + Text("UserProfile/Panel/VIP"));
        Assert.Equal("vip_1 flag_tw", Sprite("UserProfile/Panel/VipIcon") + " " + Sprite("UserProfile/Panel/Nationality"));
        // A player's own profile keeps the transfer button hidden.
        Assert.False(Shown("UserProfile/BtnTransfer"));
        Do("click UserProfile/Panel/btnVipTable");
        Assert.Equal("vip_5", Sprite("[VipTable]/Table/Header/Vip_5/Image"));
        // The table content height is expected as 6 * 76 = 456.
        Assert.Equal(6 * 76, ((RectTransform)GameObject.Find("[VipTable]/Table/Content").transform).sizeDelta.y);
        Do("click [VipTable]/btnClose", "click UserProfile/BtnEdit");
        Assert.True(!Shown("[VipTable]") && !Shown("UserProfile") && Shown("UserProfileEditor"));
    }

    [Fact]
    public void EditorSendsNicknameSloganAndChosenAvatar()
    {
        Open();
        Do("click Lobby/Avatar", "click UserProfile/BtnEdit", "type UserProfileEditor/NickName Neo", "type UserProfileEditor/Slogan Hi all",
            "click UserProfileEditor/BtnAvatar", "click UserProfileEditor/AvatarChooser/m004", "click UserProfileEditor/BtnUpdate");
        // The request lists slogan, nickname and avatar in that order, not in the order the fields
        // were typed.
        Assert.True(ServerSaw("account slogan=Hi all&nickname=Neo&avatar=m004"));
        Assert.Equal("update success Avatars/m004", Text("Notice/Text") + " " + Sprite("Lobby/Avatar"));
        // After a Facebook login the editor no longer opens the avatar chooser.
        AccountData.LoginByFB();
        Do("click UserProfileEditor/BtnClose", "click Lobby/Avatar", "click UserProfile/BtnEdit", "click UserProfileEditor/BtnAvatar");
        Assert.False(Shown("UserProfileEditor/AvatarChooser"));
    }

    [Fact]
    public void AnotherPlayersProfileTakesTransfersAndMessages()
    {
        Open();
        RankData.Fetch("dragon");
        RankWindow.Show("dragon", "rank_this_game");
        // An amount of 99,999,999 is more than the balance, so the send is refused with a dialog.
        Do("click RankWindow/List/Row0/Avatar", "click UserProfile/BtnTransfer", "type TransferBox/Amount 99999999", "click TransferBox/BtnSend");
        Assert.Equal("Not enough coins.", Text("DialogBox/Description"));
        Do("click DialogBox/BtnOk", "type TransferBox/Amount 1000", "click TransferBox/BtnSend");
        Assert.True(ServerSaw("transfer receiver=1&amount=1000"));
        // 1,234,567 minus the 1,000 sent leaves 1,233,567, shown with thousands separators.
        Assert.Equal("1,233,567", Text("Lobby/CoinBar/Amount"));
        // Sending with an empty input leaves the messenger open. Only a typed message is sent, and
        // that closes it.
        Do("click UserProfile/BtnMessage", "click Messenger/BtnSend");
        Assert.True(Shown("Messenger"));
        Do("type Messenger/Input gg", "click Messenger/BtnSend");
        Assert.True(ServerSaw("messages to=1&content=gg") && !Shown("Messenger"));

        Do("click UserProfile/BtnClose");
        // No player has the id 99999. After a 0.1 second wait the profile stays hidden and an
        // error dialog appears.
        UserProfile.Show(99999);
        Player.Wait(0.1f);
        Assert.True(!Shown("UserProfile") && Text("DialogBox/Description") == "No such player.");
    }

    [Fact]
    public void SettingsSwitchLanguageFlipTheTogglesAndBindAnEmail()
    {
        Open();
        // Option0 and then Option1 pick the Chinese locale. It is saved to the account and the
        // version label is shown in that language.
        Do("click Lobby/BtnSettings", "click MenuBox/Options/Option0", "click MenuBox/Options/Option1");
        Assert.True(ServerSaw("account locale=zh-CN") && Text("Lobby/Version").EndsWith("版本 1.0.0 | test"));
        // Switching back to English lets the later label checks compare against English text.
        LocalizationManager.CurrentLanguage = "English";
        Do("click Lobby/BtnSettings", "click MenuBox/Options/Option4", "click Lobby/BtnSettings", "click MenuBox/Options/Option5", "click Lobby/BtnSettings", "click MenuBox/Options/Option6", "click Lobby/BtnSettings");
        // Each label names its next action, so every toggle clicked above now offers the reverse.
        Assert.Equal("Bind Facebook, Turn broadcast on, Turn sound on, Turn recording off", string.Join(", ", new[] { 2, 4, 5, 6 }.Select(i => Text("MenuBox/Options/Option" + i + "/Text"))));
        AppInfo.BroadcastEnabled = true;
        Do("click MenuBox/Options/Option1", "type UserPasswordEditor/Email neo@example.com", "type UserPasswordEditor/Password secret", "click UserPasswordEditor/BtnOk", "click Lobby/BtnSettings");
        // Once an email is bound, Option1 becomes a logout entry that shows the address.
        Assert.Equal("Log out neo@example.com", Text("MenuBox/Options/Option1/Text"));
        Do("click MenuBox/Options/Option1");
        Assert.True(ServerSaw("logout session=") && Shown("Lobby/Controls"));
    }

    [Fact]
    public void StoresOpenByKindAndAnUnpaidBuyCreditsNothing()
    {
        Open();
        Do("click Lobby/BtnBuyCoin");
        // The coin store hides its first item while later items show.
        Assert.True(Text("BuyTable/Title") == "Coins" && !Shown("BuyTable/Items/Item0") && Shown("BuyTable/Items/Item2"));
        Do("click BuyTable/BtnClose", "click Lobby/BtnBuyGem", "click BuyTable/Items/Item0/BtnBuy");
        Assert.Equal("The purchase was not paid.", Text("Notice/Text"));
        // An unpaid purchase changes neither the coin balance nor the 20 gems.
        Assert.True(LocalData.coin == 1234567 && AccountRecord.GetInteger("gems") == 20);
    }

    [Fact]
    public void ReleaseBuildHidesTheDebugInputUntilTheSecretSwitch()
    {
        Open(release: true);
        // Four taps on the secret control don't show the debug input. The fifth tap does.
        Do("click Lobby/Controls/Secret", "click Lobby/Controls/Secret", "click Lobby/Controls/Secret", "click Lobby/Controls/Secret");
        Assert.False(Shown("Lobby/Controls/DebugFeature"));
        Do("click Lobby/Controls/Secret");
        Assert.True(Shown("Lobby/Controls/DebugFeature"));
    }
}
