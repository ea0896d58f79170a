using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JALNERA;
using Stores;

/// <summary>
/// The host's part, as the Unity editor would hold it: the Boot and Lobby scenes and the prefabs of bundle
/// "Widgets", built with only the children and components that the scripts look up, their fields wired.
/// </summary>
public static class Host
{
    public static void Register()
    {
        SceneManager.Register("Boot", () => { new GameObject("Boot").AddComponent<Boot>(); });
        SceneManager.Register("Lobby", Lobby);
        foreach (GameObject prefab in Widgets()) { AssetBundle.Register("Widgets", prefab); }
    }

    static GameObject Node(string name, Transform parent)
    {
        GameObject node = new GameObject(name);
        if (parent != null) { node.transform.SetParent(parent, false); }
        return node;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        label.rectTransform.sizeDelta = new Vector2(200, 30);
        return label;
    }

    /// <summary>
    /// Children of the parent: a Text each, an Image each for names that start with '!', an InputField for '?'.
    /// </summary>
    static void Children(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            if (name[0] == '!') { Add<Image>(name.Substring(1), parent); }
            else if (name[0] == '?') { Add<InputField>(name.Substring(1), parent); }
            else { Label(name, parent); }
        }
    }

    static Button Btn(string name, Transform parent, string label = null)
    {
        Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        if (label != null) { Label("Text", button.transform, label); }
        return button;
    }

    /// <summary>
    /// A serialized field, private or not.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Lobby()
    {
        GameObject lobby = new GameObject("Lobby");
        lobby.SetActive(false);
        Transform root = lobby.transform;

        Set(Add<CoinBar>("CoinBar", root), "txtAmount", Label("Amount", root.Find("CoinBar")));

        VipStatus vip = Add<VipStatus>("VipStatus", root);
        Set(vip, "txtAmount", Label("Amount", vip.transform));
        Set(vip, "sliderProgress", Add<Slider>("Progress", vip.transform));
        Children(vip.transform, "!VipIconCurrent", "!VipIconNext");

        Label("Version", root).gameObject.AddComponent<Version>();
        Btn("Avatar", root).gameObject.AddComponent<CurrentAvatar>();
        Btn("BtnBuyGem", root, "+");
        Btn("BtnBuyCoin", root, "+");
        Btn("BtnSettings", root, "Settings").onClick.AddListener(UserSetting.Show);

        Game game = Add<Game>("Game", root);
        game.dataFile = Resources.Load<TextAsset>("Games/dragon");
        game.version = "dragon 1.0";
        game.slots = Add<Slots>("Slots", game.transform);
        game.slots.cells = new Text[15];
        for (int i = 0; i < 15; i++) { game.slots.cells[i] = Label("Cell" + i, game.slots.transform); }

        CommonUI ui = Add<CommonUI>("Controls", root);
        Transform controls = ui.transform;
        Set(ui, "txtBetAmount", Label("Bet", controls));
        Set(ui, "btnBetIncrease", Btn("BtnBetUp", controls, "+"));
        Set(ui, "btnBetDecrease", Btn("BtnBetDown", controls, "-"));
        Set(ui, "btnMaxBet", Btn("BtnMaxBet", controls, "MAX"));
        Button spin = Btn("BtnSpin", controls, "");
        spin.onClick.AddListener(game.Spin);
        Set(ui, "btnToSpin", spin);
        Set(ui, "txtSpin", spin.transform.Find("Text").GetComponent<Text>());
        Button autoSpin = Btn("BtnAutoSpin", spin.transform, "");
        autoSpin.onClick.AddListener(game.AutoSpin);
        Set(ui, "txtAutoSpin", autoSpin.transform.Find("Text").GetComponent<Text>());
        Set(ui, "btnToStopAuto", Btn("BtnStopAuto", controls, "STOP AUTO"));
        Set(ui, "btnStop", Btn("BtnStop", controls, "STOP"));
        Set(ui, "inputDebugFeature", Add<InputField>("DebugFeature", controls));
        Set(ui, "SecretSwitch", Btn("Secret", controls).gameObject.AddComponent<SecretSwitch>());
        Set(ui, "txtGameVersion", Label("GameVersion", controls));

        Chat chat = Add<Chat>("Chat", root);
        chat.info = "chat_info";
        chat.BtnToggleChat = Btn("BtnToggle", chat.transform, "Chat");
        chat.ChatPanel = Node("Panel", chat.transform);
        chat.ChatPanel.transform.localPosition = new Vector3(-860, 0, 0);
        chat.Content = Node("Content", chat.ChatPanel.transform);
        chat.MessageTemplate = Add<LayoutElement>("Message", chat.Content.transform).gameObject;
        Label("Text", chat.MessageTemplate.transform);
        Btn("Avatar", chat.MessageTemplate.transform);
        chat.Scrollbar = Add<Scrollbar>("Scrollbar", chat.ChatPanel.transform);
        chat.InputField = Add<InputField>("Input", chat.ChatPanel.transform);
        chat.playerAvatar = Add<Image>("PlayerAvatar", chat.ChatPanel.transform);

        Wheel wheel = Add<Wheel>("Wheel", root);
        wheel.board = Node("Board", wheel.transform).transform;
        wheel.sample = Label("Item", wheel.board).gameObject;
        wheel.choices = new List<long> { 100, 200, 500, 1000, 2000, 5000, 10000, 50000 };

        Add<Slider>("Collection", root);
        CollectionIndicator collection = root.Find("Collection").gameObject.AddComponent<CollectionIndicator>();
        collection.target = 10;
        collection.zero = 0.1f;
        collection.txtProgress = Label("Progress", collection.transform);
        collection.effect = Add<ParticleSystem>("Effect", collection.transform);

        lobby.SetActive(true);
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<Canvas>();
        return prefab;
    }

    static T Widget<T>(string name) where T : Component
    {
        T widget = Prefab(name).AddComponent<T>();
        if (typeof(Widget).IsAssignableFrom(typeof(T))) { Btn("BtnClose", widget.transform, "X"); }
        return widget;
    }

    static IEnumerable<GameObject> Widgets()
    {
        UserProfile profile = Prefab("UserProfile").AddComponent<UserProfile>();
        Transform panel = Node("Panel", profile.transform).transform;
        profile.btnUpdateProfile = Btn("BtnEdit", profile.transform, "Edit");
        profile.btnTransfer = Btn("BtnTransfer", profile.transform, "Transfer");
        profile.btnMessage = Btn("BtnMessage", profile.transform, "Message");
        profile.btnClose = Btn("BtnClose", profile.transform, "X");
        profile.inputTagline = Add<InputField>("Tagline", profile.transform);
        Btn("btnVipTable", panel, "VIP");
        Children(panel, "UserID", "Name", "Level", "Coin", "VIP", "!Avatar", "!Nationality", "!VipIcon");
        yield return profile.gameObject;

        UserProfileEditor editor = Prefab("UserProfileEditor").AddComponent<UserProfileEditor>();
        editor.btnAvatar = Btn("BtnAvatar", editor.transform);
        editor.btnUpdate = Btn("BtnUpdate", editor.transform, "Update");
        editor.btnClose = Btn("BtnClose", editor.transform, "X");
        editor.imgAvatar = Add<Image>("Avatar", editor.transform);
        editor.inputNickName = Add<InputField>("NickName", editor.transform);
        editor.inputSlogan = Add<InputField>("Slogan", editor.transform);
        editor.avatarChooser = Add<AvatarChooser>("AvatarChooser", editor.transform);
        foreach (string avatar in new[] { "m001", "m002", "m003", "m004" }) { Btn(avatar, editor.avatarChooser.transform); }
        yield return editor.gameObject;

        VipTable table = Prefab("[VipTable]").AddComponent<VipTable>();
        Btn("btnClose", table.transform, "X");
        Label("Text", Node("Status", Node("Table", table.transform).transform).transform);
        Transform header = Node("Header", table.transform.Find("Table")).transform;
        for (int i = 0; i <= 5; i++) { Add<Image>("Image", Node("Vip_" + i, header).transform); }
        GameObject item = Node("ItemTemplate", table.transform.Find("Table"));
        for (int i = 0; i < 3; i++) { Label("Text (" + i + ")", item.transform); }
        Set(table, "itemTemplate", item);
        Set(table, "contentArea", (RectTransform)Node("Content", table.transform.Find("Table")).transform);
        yield return table.gameObject;

        foreach (string size in new[] { "L", "M" })
        {
            WebPage page = Prefab("WebPage" + size).AddComponent<WebPage>();
            page.Content = Node("Content", page.transform);
            page.Content.SetActive(false);
            page.WebviewTransform = (RectTransform)Node("WebView", page.Content.transform).transform;
            page.WebviewTransform.sizeDelta = size == "L" ? new Vector2(1000, 600) : new Vector2(600, 400);
            page.Title = Label("Title", page.Content.transform);
            Button close = Btn("BtnClose", page.Content.transform, "X");
            close.onClick.AddListener(page.Hide);
            page.BtnClose = close.gameObject;
            yield return page.gameObject;
        }

        DialogBox dialog = Widget<DialogBox>("DialogBox");
        Children(dialog.transform, "Title", "Description");
        Btn("BtnOk", dialog.transform, "");
        yield return dialog.gameObject;

        MenuBox menu = Prefab("MenuBox").AddComponent<MenuBox>();
        Btn("Option", Node("Options", menu.transform).transform, "");
        yield return menu.gameObject;

        Notice notice = Prefab("Notice").AddComponent<Notice>();
        Children(notice.transform, "Text");
        yield return notice.gameObject;

        BuyTable store = Widget<BuyTable>("BuyTable");
        Children(store.transform, "Title");
        Transform storeItem = Node("Item", Node("Items", store.transform).transform).transform;
        Children(storeItem, "Text");
        Btn("BtnBuy", storeItem, "Buy");
        yield return store.gameObject;

        TransferBox transfer = Widget<TransferBox>("TransferBox");
        Children(transfer.transform, "Name", "!Avatar", "?Amount");
        Btn("BtnSend", transfer.transform, "Send");
        yield return transfer.gameObject;

        Messenger messenger = Widget<Messenger>("Messenger");
        Children(messenger.transform, "?Input");
        Btn("BtnSend", messenger.transform, "Send");
        yield return messenger.gameObject;

        RankWindow rank = Widget<RankWindow>("RankWindow");
        Children(rank.transform, "Title");
        Transform row = Node("Row", Node("List", rank.transform).transform).transform;
        Children(row, "Name", "Coin");
        Btn("Avatar", row);
        yield return rank.gameObject;

        UserPasswordEditor password = Widget<UserPasswordEditor>("UserPasswordEditor");
        Children(password.transform, "?Email", "?Password");
        Btn("BtnOk", password.transform, "OK");
        yield return password.gameObject;

        foreach (string name in new[] { "LastWinWindow", "SuperWin", "BonusGame" })
        {
            GameObject window = Prefab(name);
            Children(window.transform, "Text");
            for (int i = 0; name == "BonusGame" && i < 3; i++) { Btn("Pick" + i, window.transform, "?"); }
            yield return window;
        }

        ChatBox box = Prefab("ChatBox").AddComponent<ChatBox>();
        box.Root = Add<LayoutElement>("Root", box.transform).transform;
        box.Root.GetComponent<LayoutElement>().preferredWidth = 200;
        Label("Text", box.Root).rectTransform.sizeDelta = new Vector2(200, 40);
        Children(Node("Avatar", box.Root).transform, "!Image");
        Node("Arrow", box.Root);
        yield return box.gameObject;
    }
}
