using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Lobby;

public class GameTests
{
    static string SpinWith(string feature, string window) => Output(() =>
    {
        Do("type Lobby/Controls/DebugFeature " + feature, "click Lobby/Controls/BtnSpin", "click Lobby/Controls/BtnStop");
        Assert.True(Until(() => Shown(window)));
    });

    [Fact]
    public void SpinTakesTheBetStopsThePlaysAndAutoSpinsUntilStopped()
    {
        Open();
        Do("click Lobby/Controls/BtnSpin");
        // The bet is already taken after the click: 1,234,567 at login less the starting bet of
        // 100.
        Assert.Equal("1,234,467", Text("Lobby/CoinBar/Amount"));
        Assert.True(Interactable("Lobby/Controls/BtnStop") && !Interactable("Lobby/Controls/BtnSpin"));
        Do("click Lobby/Controls/BtnStop");
        Assert.True(Until(() => Interactable("Lobby/Controls/BtnSpin")) && !Shown("Lobby/Controls/BtnStop") && !Shown("Lobby/Controls/BtnStopAuto") && Text("Lobby/Game/Slots/Cell14") != "");
        Assert.Equal(SingletonRecordData<AccountRecord>.record.GetLong("coin"), LocalData.coin);
        Do("click Lobby/Controls/BtnSpin/BtnAutoSpin", "wait 2");
        // Two seconds after auto spin starts, the spin button is still hidden because auto spin
        // keeps going.
        Assert.False(Shown("Lobby/Controls/BtnSpin"));
        Do("click Lobby/Controls/BtnStopAuto");
        Assert.True(Until(() => Shown("Lobby/Controls/BtnSpin") && Interactable("Lobby/Controls/BtnSpin")));
    }

    [Fact]
    public void ATypedFeatureRidesTheNextSpinAndIsClearedAfter()
    {
        Open();
        string log = SpinWith("mega", "SuperWin");
        Assert.True(ServerSaw("bet=100&feature=mega"));
        Assert.Equal("", GameObject.Find("Lobby/Controls/DebugFeature").GetComponent<InputField>().text);
        Assert.Equal("MEGA WIN 3,000", Text("SuperWin/Text"));
        log += Output(() => Player.Wait(2));
        Assert.Contains("audio event: last_win", log);
        // 1,234,567 − 100 + 3,000 = 1,237,467 once the shown balance catches up.
        Assert.True(Until(() => Text("Lobby/CoinBar/Amount") == "1,237,467"));
    }

    [Fact]
    public void BonusGameBlocksSpinningUntilThePickShowsTheWin()
    {
        Open();
        SpinWith("bonus_game", "BonusGame");
        Assert.False(LocalData.canSpin);
        Do("click BonusGame/Pick1");
        // The server pays the bonus game as 5 times the bet: 100 × 5 = 500.
        Assert.Equal("You won 500", Text("BonusGame/Text"));
        Do("wait 2");
        Assert.True(!Shown("BonusGame") && LocalData.canSpin);
    }

    [Fact]
    public void FreeSpinsRunOutAndShowTheTotalWin()
    {
        Open();
        DragonViewModel.Instance.SetInt("dragon_type", 2);
        SpinWith("free_spin", "LastWinWindow");
        Assert.Equal("5 free spins, 5 FREE SPINS", Text("LastWinWindow/Text") + ", " + Text("Lobby/Controls/BtnSpin/Text"));
        // The server's free_spin_begin event lists three scatter positions, one for each marked
        // cell among the 15.
        Assert.Equal(3, Enumerable.Range(0, 15).Count(i => Text("Lobby/Game/Slots/Cell" + i).StartsWith("*")));
        long coin = LocalData.coin;
        Assert.True(Until(() => LocalData.freeSpins == 0 && Shown("LastWinWindow") && Text("LastWinWindow/Text").StartsWith("Free spins won")));
        // Free spins cost no bet on the server and its multiples are never negative, so the
        // balance cannot drop. The dragon type set to 2 must be back at 0.
        Assert.True(DragonViewModel.Instance.Ints["dragon_type"] == 0 && LocalData.coin >= coin);
        Assert.Equal("SPIN", Text("Lobby/Controls/BtnSpin/Text"));
    }

    [Fact]
    public void MissionCompleteOpensTheRankingAndAnAdEndsAutoSpin()
    {
        Open();
        SpinWith("mission_complete", "DialogBox");
        Assert.Equal("Mission complete", Text("DialogBox/Title"));
        Do("click DialogBox/BtnOk");
        Assert.True(Shown("RankWindow/List/Row0") && Interactable("Lobby/Controls/BtnSpin"));
        string log = Output(() =>
        {
            Do("type Lobby/Controls/DebugFeature ad", "click Lobby/Controls/BtnSpin/BtnAutoSpin");
            // The ad event must switch auto spin off within Until's limit.
            Assert.True(Until(() => !LocalData.isAutoSpin));
        });
        Assert.Contains("ad shown", log);
    }

    [Fact]
    public void WebPageEventHoldsTheSpinUntilThePageCloses()
    {
        Open();
        string log = SpinWith("webpage", "WebPageL/Content");
        // The server sends a bare page name, which is loaded under the HTTP server base URL's
        // web/en/ folder.
        Assert.Contains("web view loads " + AppInfo.HttpServerBaseUrl + "web/en/news.html", log);
        Assert.True(Text("WebPageL/Content/Title") == "News" && !Interactable("Lobby/Controls/BtnSpin"));
        // A page link for transfer id 3 must reach the server as a transfer/receive request and
        // close the page.
        Do("link uniwebview://collect_transfer?id=3");
        Assert.True(ServerSaw("transfer/receive id=3") && !Shown("WebPageL/Content") && Interactable("Lobby/Controls/BtnSpin"));
        Assert.Equal(SingletonRecordData<AccountRecord>.record.GetLong("coin"), LocalData.coin);
    }

    [Fact]
    public void WebPageRenderReusesItsCategoryAndLoadMakesANewPanel()
    {
        Open();
        WebPage.Render("news", "help.html", "help");
        UniWebView view = GameObject.Find("WebPageL").GetComponent<UniWebView>();
        Assert.Equal(AppInfo.HttpServerBaseUrl + "web/en/help.html", view.url);
        WebPage.Render("news", "https://example.com/", "help", WebPage.DefaultHandler);
        Assert.Equal("https://example.com/", view.url);
        WebPage loaded = WebPage.Load("news", "help.html");
        // Load builds a separate panel with its own web view and its content hidden.
        Assert.True(loaded.GetComponent<UniWebView>() != view && !loaded.Content.activeSelf);
        Assert.Contains("open url: https://example.com/x", Output(() => Do("link uniwebview://open_url?url=https://example.com/x")));
        Assert.False(Shown("WebPageL/Content"));
    }
}
