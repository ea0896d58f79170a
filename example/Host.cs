/*
 * Builds in code the scenes and prefabs that the scripts expect to find. Register hands each scene
 * builder to SceneManager and each prefab from Widgets to AssetBundle. Lobby and every prefab are
 * laid out from path strings through Build, which makes the chain of nodes and adds one UI
 * component chosen by the mark on the last name. Add then puts a script on a node found by path,
 * and Wire fills that script's fields by reflection from nodes under it. The order of calls
 * matters: Wire reads components that Build or Add must already have put there.
 */
using System.Collections.Generic;
using System.Linq;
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
        // The Boot scene is a single object carrying the Boot script, whose Start begins the
        // device login.
        SceneManager.Register("Boot", () => { new GameObject("Boot").AddComponent<Boot>(); });
        SceneManager.Register("Lobby", Lobby);
        // Every prefab is filed under bundle "Widgets", the bundle name that
        // BundleLoader.InstantiatePrefab is later called with.
        foreach (GameObject prefab in Widgets()) { AssetBundle.Register("Widgets", prefab); }
    }

    /// <summary>
    /// Builds each path under the root, its nodes made as needed. The last name's mark says what it holds:
    /// '#' a button with an image, '!' an image, '?' an input field, '~' a slider, '.' nothing; no mark, a text.
    /// </summary>
    static Transform Build(Transform root, params string[] paths)
    {
        foreach (string path in paths)
        {
            Transform node = root;
            // Marks are stripped from every name, not only the last one, so
            // "Controls/BtnSpin/Text" reaches the node that "Controls/#BtnSpin" made. A mark on an
            // inner name is dropped and has no effect.
            foreach (string name in path.Split('/').Select(name => name.TrimStart('#', '!', '?', '~', '.')))
            {
                // Find reuses a node made by an earlier path, so a shared prefix such as
                // "VipStatus" is built once and later paths only add children under it.
                Transform child = node.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(node, false);
                }
                node = child;
            }
            GameObject obj = node.gameObject;
            // The mark is read from the untrimmed last name: in "Panel/!Avatar" the character
            // after the last '/' is '!', which gives an Image. A path with no '/' gives
            // LastIndexOf -1, so the index is 0 and the first character is read.
            switch (path[path.LastIndexOf('/') + 1])
            {
                // A button node also gets an Image, which AvatarChooser and SetAvatarButton look
                // up on button nodes.
                case '#': obj.AddComponent<Image>(); obj.AddComponent<Button>(); break;
                case '!': obj.AddComponent<Image>(); break;
                case '?': obj.AddComponent<InputField>(); break;
                case '~': obj.AddComponent<Slider>(); break;
                case '.': break;
                // Any other first character means an unmarked name, which gets a Text sized 200 by
                // 30.
                default: obj.AddComponent<Text>().rectTransform.sizeDelta = new Vector2(200, 30); break;
            }
        }
        return root;
    }

    /// <summary>
    /// The path is written without marks, because Build stripped them from the node names. A node
    /// that does not exist makes Find return null, and the call then throws.
    /// </summary>
    static T Add<T>(Transform root, string path) where T : Component
    {
        return root.Find(path).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Serialized fields, private or not, each followed by the path of what it points at.
    /// </summary>
    static void Wire(Component target, params string[] fieldsAndPaths)
    {
        // Entries come in pairs, a field name followed by a path, so a list of odd length throws
        // at i + 1.
        for (int i = 0; i < fieldsAndPaths.Length; i += 2)
        {
            FieldInfo field = target.GetType().GetField(fieldsAndPaths[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Paths are looked up under the target's own transform, so "Panel/Content" passed for
            // chat means Chat/Panel/Content.
            GameObject node = target.transform.Find(fieldsAndPaths[i + 1]).gameObject;
            // A GameObject field gets the node itself; any other field gets the node's component
            // of the field's type. For example, sliderProgress gets the Slider that "~Progress"
            // added.
            field.SetValue(target, field.FieldType == typeof(GameObject) ? node : (object)node.GetComponent(field.FieldType));
        }
    }

    static void Lobby()
    {
        GameObject lobby = new GameObject("Lobby");
        // The lobby is kept inactive until the end, so the scripts added below wake only after
        // their fields are set. Game.Awake reads dataFile and slots, which are assigned after Add.
        lobby.SetActive(false);
        // One call lays out the whole tree. "Controls/BtnSpin/#BtnAutoSpin" nests a second button
        // inside BtnSpin, and "~Collection" makes Collection a slider before "Collection/Progress"
        // adds a text under it.
        Transform root = Build(lobby.transform, "CoinBar/Amount", "VipStatus/Amount", "VipStatus/~Progress", "VipStatus/!VipIconCurrent",
            "VipStatus/!VipIconNext", "Version", "#Avatar", "#BtnBuyGem", "#BtnBuyCoin", "#BtnSettings", "Game/.Slots", "Controls/Bet",
            "Controls/#BtnBetUp", "Controls/#BtnBetDown", "Controls/#BtnMaxBet", "Controls/#BtnSpin", "Controls/BtnSpin/Text",
            "Controls/BtnSpin/#BtnAutoSpin", "Controls/BtnSpin/BtnAutoSpin/Text", "Controls/#BtnStopAuto", "Controls/#BtnStop",
            "Controls/?DebugFeature", "Controls/#Secret", "Controls/GameVersion", "Chat/#BtnToggle", "Chat/Panel/Content/Message/Text",
            "Chat/Panel/Content/Message/#Avatar", "Chat/Panel/.Scrollbar", "Chat/Panel/?Input", "Chat/Panel/!PlayerAvatar", "Wheel/Board/Item",
            "~Collection", "Collection/Progress", "Collection/.Effect");

        Wire(Add<CoinBar>(root, "CoinBar"), "txtAmount", "Amount");
        Wire(Add<VipStatus>(root, "VipStatus"), "txtAmount", "Amount", "sliderProgress", "Progress");
        Add<Version>(root, "Version");
        Add<CurrentAvatar>(root, "Avatar");
        // The settings button calls UserSetting.Show directly; no script sits on it.
        root.Find("BtnSettings").GetComponent<Button>().onClick.AddListener(UserSetting.Show);

        Game game = Add<Game>(root, "Game");
        // The data file is loaded from Resources under "Games/dragon"; Game.Awake parses the
        // game's name and bets from it.
        game.dataFile = Resources.Load<TextAsset>("Games/dragon");
        game.version = "dragon 1.0";
        game.slots = Add<Slots>(root, "Game/Slots");
        // Builds fifteen cells, Cell0 to Cell14, each a Text under Slots. Build returns the Slots
        // transform, so Find fetches the new cell from it.
        game.slots.cells = Enumerable.Range(0, 15).Select(i => Build(game.slots.transform, "Cell" + i).Find("Cell" + i).GetComponent<Text>()).ToArray();
        // Spin and AutoSpin are hooked to the buttons here; CommonUI gets the same buttons through
        // Wire below.
        root.Find("Controls/BtnSpin").GetComponent<Button>().onClick.AddListener(game.Spin);
        root.Find("Controls/BtnSpin/BtnAutoSpin").GetComponent<Button>().onClick.AddListener(game.AutoSpin);
        Add<SecretSwitch>(root, "Controls/Secret");
        // Every path is relative to Controls, where CommonUI sits. The "SecretSwitch" field takes
        // the SecretSwitch component added just above, so that Add has to come first.
        Wire(Add<CommonUI>(root, "Controls"), "txtBetAmount", "Bet", "btnBetIncrease", "BtnBetUp", "btnBetDecrease", "BtnBetDown",
            "btnMaxBet", "BtnMaxBet", "btnToSpin", "BtnSpin", "txtSpin", "BtnSpin/Text", "btnToStopAuto", "BtnStopAuto",
            "txtAutoSpin", "BtnSpin/BtnAutoSpin/Text", "btnStop", "BtnStop", "inputDebugFeature", "DebugFeature", "SecretSwitch", "Secret",
            "txtGameVersion", "GameVersion");

        // Message and Scrollbar get their components before Chat is wired, so Wire can find them
        // on those nodes.
        Add<LayoutElement>(root, "Chat/Panel/Content/Message");
        Add<Scrollbar>(root, "Chat/Panel/Scrollbar");
        root.Find("Chat/Panel").localPosition = new Vector3(-860, 0, 0);
        Chat chat = Add<Chat>(root, "Chat");
        chat.info = "chat_info";
        Wire(chat, "BtnToggleChat", "BtnToggle", "ChatPanel", "Panel", "Content", "Panel/Content", "MessageTemplate", "Panel/Content/Message",
            "Scrollbar", "Panel/Scrollbar", "InputField", "Panel/Input", "playerAvatar", "Panel/PlayerAvatar");

        Wheel wheel = Add<Wheel>(root, "Wheel");
        wheel.choices = new List<long> { 100, 200, 500, 1000, 2000, 5000, 10000, 50000 };
        Wire(wheel, "board", "Board", "sample", "Board/Item");

        // The ParticleSystem is added before Wire so that the effect field can find it.
        Add<ParticleSystem>(root, "Collection/Effect");
        CollectionIndicator collection = Add<CollectionIndicator>(root, "Collection");
        collection.target = 10;
        collection.zero = 0.1f;
        Wire(collection, "txtProgress", "Progress", "effect", "Effect");

        lobby.SetActive(true);
    }

    static GameObject Prefab(string name, params string[] paths)
    {
        GameObject prefab = new GameObject(name);
        // The prefab is made inactive. Copies made with Instantiate keep the active flag, so they
        // start inactive as well.
        prefab.SetActive(false);
        // Each prefab carries its own Canvas, which LayerSorter.Push needs so it can set the
        // sortingOrder.
        prefab.AddComponent<Canvas>();
        Build(prefab.transform, paths);
        return prefab;
    }

    /// <summary>
    /// A lazy iterator: each prefab is built only when Register's loop asks for the next one.
    /// </summary>
    static IEnumerable<GameObject> Widgets()
    {
        UserProfile profile = Prefab("UserProfile", "#BtnEdit", "#BtnTransfer", "#BtnMessage", "#BtnClose", "?Tagline", "Panel/#btnVipTable",
            "Panel/UserID", "Panel/Name", "Panel/Level", "Panel/Coin", "Panel/VIP", "Panel/!Avatar", "Panel/!Nationality", "Panel/!VipIcon").AddComponent<UserProfile>();
        Wire(profile, "btnUpdateProfile", "BtnEdit", "btnTransfer", "BtnTransfer", "btnMessage", "BtnMessage", "btnClose", "BtnClose", "inputTagline", "Tagline");
        yield return profile.gameObject;

        UserProfileEditor editor = Prefab("UserProfileEditor", "#BtnAvatar", "#BtnUpdate", "#BtnClose", "!Avatar", "?NickName", "?Slogan",
            "AvatarChooser/#m001", "AvatarChooser/#m002", "AvatarChooser/#m003", "AvatarChooser/#m004").AddComponent<UserProfileEditor>();
        // AvatarChooser goes on its node before Wire, because the avatarChooser field is filled
        // from that node's component. Its four '#' children become buttons with images.
        Add<AvatarChooser>(editor.transform, "AvatarChooser");
        Wire(editor, "btnAvatar", "BtnAvatar", "btnUpdate", "BtnUpdate", "btnClose", "BtnClose", "imgAvatar", "Avatar", "inputNickName", "NickName",
            "inputSlogan", "Slogan", "avatarChooser", "AvatarChooser");
        yield return editor.gameObject;

        GameObject table = Prefab("[VipTable]", "#btnClose", "Table/Status/Text", "Table/ItemTemplate/Text (0)", "Table/ItemTemplate/Text (1)",
            "Table/ItemTemplate/Text (2)", "Table/.Content");
        // Adds six header paths, "Table/Header/Vip_0/!Image" through "Vip_5/!Image", to the
        // existing table, each ending in an Image.
        Build(table.transform, Enumerable.Range(0, 6).Select(i => "Table/Header/Vip_" + i + "/!Image").ToArray());
        Wire(table.AddComponent<VipTable>(), "itemTemplate", "Table/ItemTemplate", "contentArea", "Table/Content");
        yield return table;

        // Builds two page prefabs, WebPageL and WebPageM, which differ only in web view size: 1000
        // by 600 for L and 600 by 400 for M.
        foreach (string size in new[] { "L", "M" })
        {
            WebPage page = Prefab("WebPage" + size, "Content/Title", "Content/.WebView", "Content/#BtnClose").AddComponent<WebPage>();
            Wire(page, "Content", "Content", "WebviewTransform", "Content/WebView", "Title", "Content/Title", "BtnClose", "Content/BtnClose");
            // The Content node starts hidden in both pages.
            page.Content.SetActive(false);
            page.WebviewTransform.sizeDelta = size == "L" ? new Vector2(1000, 600) : new Vector2(600, 400);
            page.BtnClose.GetComponent<Button>().onClick.AddListener(page.Hide);
            yield return page.gameObject;
        }

        // These prefabs get their nodes and their script but no wired fields. DialogBox, for one,
        // reaches its nodes by path through SetText and SetButton.
        yield return Prefab("DialogBox", "#BtnClose", "Title", "Description", "#BtnOk", "BtnOk/Text").AddComponent<DialogBox>().gameObject;
        yield return Prefab("MenuBox", "Options/#Option", "Options/Option/Text").AddComponent<MenuBox>().gameObject;
        yield return Prefab("Notice", "Text").AddComponent<Notice>().gameObject;
        yield return Prefab("BuyTable", "#BtnClose", "Title", "Items/Item/Text", "Items/Item/#BtnBuy").AddComponent<BuyTable>().gameObject;
        yield return Prefab("TransferBox", "#BtnClose", "Name", "!Avatar", "?Amount", "#BtnSend").AddComponent<TransferBox>().gameObject;
        yield return Prefab("Messenger", "#BtnClose", "?Input", "#BtnSend").AddComponent<Messenger>().gameObject;
        yield return Prefab("RankWindow", "#BtnClose", "Title", "List/Row/Name", "List/Row/Coin", "List/Row/#Avatar").AddComponent<RankWindow>().gameObject;
        yield return Prefab("UserPasswordEditor", "#BtnClose", "?Email", "?Password", "#BtnOk").AddComponent<UserPasswordEditor>().gameObject;
        // These three prefabs have no script. LastWinWindow.Open and BonusGame.Select_And_Render
        // fill their Text and Pick buttons by path.
        yield return Prefab("LastWinWindow", "Text");
        yield return Prefab("SuperWin", "Text");
        yield return Prefab("BonusGame", "Text", "#Pick0", "#Pick1", "#Pick2");

        GameObject chatBox = Prefab("ChatBox", "Root/Text", "Root/Avatar/!Image", "Root/.Arrow");
        // Root gets a LayoutElement with a preferred width of 200, and its Text a box 40 high
        // instead of the default 30.
        Add<LayoutElement>(chatBox.transform, "Root").preferredWidth = 200;
        chatBox.transform.Find("Root/Text").GetComponent<Text>().rectTransform.sizeDelta = new Vector2(200, 40);
        Wire(chatBox.AddComponent<ChatBox>(), "Root", "Root");
        yield return chatBox;
    }
}
