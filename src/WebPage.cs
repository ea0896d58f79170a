/*
 * Hosts a UniWebView inside a prefab whose variant is picked by a size suffix. Render keeps one
 * page per category key, reusing it while it still exists. Each call sets the title, URL, message
 * handler, close button and close callback before loading and showing the page. Load creates a
 * page without registering or showing it. Awake converts the on-screen rect of WebviewTransform
 * into insets for the web view. Every message from the page hides it; messages other than "close"
 * first go to the handler. Hide ends the broadcast mute that Show began and runs OnClose.
 * RenderEvent wraps a page inside a DOTween sequence that continues once the page closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;
using DG.Tweening;
using LitJson;
using System.Linq;
using MyExtension;

[RequireComponent(typeof(UniWebView))]
public class WebPage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, which Load and Render rely on right after instantiating.
    /// </summary>
    private UniWebView webView;

    /// <summary>
    /// Combined with the size argument to name the prefab, e.g. "WebPageL".
    /// </summary>
    private static String PrefabResourceName = "WebPage";

    public GameObject Content;
    public RectTransform WebviewTransform;
    public UnityEngine.UI.Text Title;
    public GameObject BtnClose;
    public Action OnClose;
    public bool openExternal = false;

    /// <summary>
    /// Render overwrites this default logger with its argument, even when that argument is null.
    /// </summary>
    private Action<UniWebViewMessage> OnWebViewMessage = (UniWebViewMessage msg) => { Debug.Log(msg); };

    /// <summary>
    /// One page per category. A destroyed page compares equal to null here and is replaced.
    /// </summary>
    private static Dictionary<String, WebPage> InstanceMap = new Dictionary<String, WebPage>();

    public static Sequence RenderEvent(JsonData theEvent)
    {
        String url = theEvent["url"].ToString();
        String size = theEvent["size"].ToString();
        String title = theEvent["title"].ToString();
        bool canClose = theEvent["canClose"].ToBool();
        bool openExternal = false;
        // "external" is optional and defaults to false; the other keys are read directly.
        if (theEvent.ContainsKey("external"))
        {
            openExternal = theEvent["external"].ToBool();
        }
        Sequence actions = DOTween.Sequence();
        actions.AppendCallbackAndPause(()=>{
            WebPage.Render(title, url, "default", DefaultHandler, size, canClose, () => {
				// Play in the close callback resumes the sequence after the page is hidden.
				actions.Play();
			}, openExternal);
        });
        return actions;
    }


    public static void DefaultHandler(UniWebViewMessage message)
    {
        Debug.Log("--message--> " + message.rawMessage);
        // Handles two page commands: opening a URL outside the app and collecting a transfer by
        // id. Other paths are ignored.
        switch (message.path)
        {
            case "open_url":
                string externalUrl = message.args["url"];
                Debug.Log("--externalUrl--> " + externalUrl);
                Application.OpenURL(externalUrl);
                break;
            case "collect_transfer":
                string tid = message.args["id"];
                Debug.Log("--collect_transfer--> " + tid);
                Transfer.Receive(tid);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike Render, this creates a new page every time. It leaves the page out of InstanceMap,
    /// does not set the handler or OnClose, and does not call Show.
    /// </summary>
    public static WebPage Load(String title, String url, String size = "L", bool hasCloseBtn = true)
    {
        GameObject instance = BundleLoader.Instance.InstantiatePrefab("Widgets", PrefabResourceName + size);
        WebPage wp = instance.GetComponent<WebPage>();
        // The title argument is a localization term, not display text.
        title = LocalizationManager.GetTermTranslation(title);
        wp.Title.text = title;
        wp.webView.url = GetFullUrl(url);
        wp.BtnClose.SetActive(hasCloseBtn);
        wp.webView.Load();
        return wp;
    }

    public static void Render(String title, String url, String category = "default", Action<UniWebViewMessage> onWebViewMessage = null, String size = "L", bool hasCloseBtn = true, Action onClose = null, bool openExternal = false)
    {
        WebPage wp;
        // A reused page keeps the prefab size it was created with; size only matters on creation.
        if (InstanceMap.ContainsKey(category) && InstanceMap[category] != null)
        {
            wp = InstanceMap[category];
        }
        else
        {            
            if(InstanceMap.ContainsKey(category) && InstanceMap[category] == null)
            {
                // The stale entry is removed first because Dictionary.Add throws on an existing
                // key.
                InstanceMap.Remove(category);
            }
            GameObject instance = BundleLoader.Instance.InstantiatePrefab("Widgets", PrefabResourceName + size);
            wp = instance.GetComponent<WebPage>();
            InstanceMap.Add(category, wp);
		}
		wp.OnWebViewMessage = onWebViewMessage;
		title = LocalizationManager.GetTermTranslation(title);
		wp.Title.text = title;
		wp.webView.url = GetFullUrl(url);
        wp.BtnClose.SetActive(hasCloseBtn);
        wp.OnClose = onClose;
        // Set on every Render, so a reused page does not keep the previous caller's choice.
        wp.webView.openLinksInExternalBrowser = openExternal;
        wp.webView.Load();
        wp.Show();
    }

    private static String GetFullUrl(String path)
    {
        // Absolute URLs pass through unchanged. Relative paths get the server URL and the locale,
        // e.g. "help.html" with locale "en" becomes HttpServerUrl + "en/help.html".
        if (path.StartsWith ("http://") || path.StartsWith ("https://"))
        {
            return path;
        }
        else
        {
            String httpServerUrl = AppInfo.HttpServerUrl;
            String language = AppInfo.Locale + "/";
            return httpServerUrl + language + path;
        }
    }

    public void Show()
    {
        // BeginMute here is paired with EndMute in Hide.
        BroadcastManager.BeginMute();
        Content.SetActive(true);
        webView.Show();

    }

    public void Hide()
    {
        BroadcastManager.EndMute();
        Content.SetActive(false);
        webView.Hide();
        if (OnClose != null)
        {
            OnClose();
        }
    }

    private void Awake()
    {
        // Corners are the center plus or minus half the rect size, counting 100 rect units as one
        // world unit.
        Vector3 topLeftPos3D = new Vector3(
            WebviewTransform.position.x - WebviewTransform.rect.width / 100 / 2,
            WebviewTransform.position.y + WebviewTransform.rect.height / 100 / 2,
            0
        );
        Vector3 bottomRightPos3D = new Vector3(
            WebviewTransform.position.x + WebviewTransform.rect.width / 100 / 2,
            WebviewTransform.position.y - WebviewTransform.rect.height / 100 / 2,
            0
        );

        Vector3 topLeftScreenPos = Camera.main.WorldToScreenPoint(topLeftPos3D);
        Vector3 bottomRightScreenPos = Camera.main.WorldToScreenPoint(bottomRightPos3D);

        int safeAreaLeft = (int)topLeftScreenPos.x;
        // Screen y grows upward, so the top inset is the screen height minus the top corner's y,
        // while the bottom corner's y is the bottom inset itself.
        int safeAreaTop = (int)(Screen.height - topLeftScreenPos.y);
        int safeAreaBottom = (int)bottomRightScreenPos.y;
        int safeAreaRight = (int)(Screen.width - bottomRightScreenPos.x);
        // Rescales from Unity's pixels to UniWebViewHelper's screen size, e.g. 200 of 2000 becomes
        // 100 of 1000. The multiplication runs before the integer division.
        safeAreaTop = safeAreaTop * UniWebViewHelper.screenHeight / Screen.height;
        safeAreaLeft = safeAreaLeft * UniWebViewHelper.screenWidth / Screen.width;
        safeAreaRight = safeAreaRight * UniWebViewHelper.screenWidth / Screen.width;
        safeAreaBottom = safeAreaBottom * UniWebViewHelper.screenHeight / Screen.height;

        webView = GetComponent<UniWebView>();
        webView.OnReceivedMessage += OnReceivedMessage;
        webView.OnWebViewShouldClose += OnWebViewShouldClose;
        webView.insets = new UniWebViewEdgeInsets(safeAreaTop,safeAreaLeft,safeAreaBottom,safeAreaRight);
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        Debug.Log("Received a message from native");
        Debug.Log(message.rawMessage);
        
        // Every message hides the page; anything but "close" reaches the handler first.
        if (string.Equals(message.path, "close"))
        {
            Hide();
        }
        else
        {
            if(OnWebViewMessage!=null){
                OnWebViewMessage(message);
            }
            Hide();
        }
    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        // Returns false for each close request from the web view, so the page is closed through
        // Hide.
        return false;
    }
}
