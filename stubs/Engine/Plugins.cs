// Stands in for the plug-ins and services that src/ uses: I2 Localization (I2.Loc, terms read from the CSV in
// Resources/), Master Audio (DarkTonic.MasterAudio, logs each event), UniWebView (a web view: logs its pages; a link
// typed into the player becomes a message), Unity Ads (logs the ad), the WeChat and Facebook sign-ins (answer with
// a token for one local identity) and store billing (answers unpaid unless a test sets it paid).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly string[][] rows = Resources.Load<TextAsset>("I2Languages").text.Split('\n').Select(r => r.TrimEnd('\r').Split(',')).Where(r => r.Length > 1).ToArray();

        static int column => Array.FindIndex(rows[0], h => h.StartsWith(CurrentLanguage + " ["));

        public static string CurrentLanguage { get; set; } = "English";

        public static string CurrentLanguageCode => rows[0][column].Split('[', ']')[1];

        public static bool HasLanguage(string language) => rows[0].Any(h => h.StartsWith(language + " ["));

        public static string GetTermTranslation(string term) => rows.FirstOrDefault(r => r[0] == term)?[column] ?? term;
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) => LocalizationManager.GetTermTranslation(term);
    }
}

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void FireCustomEvent(string eventName, Vector3 origin) => Debug.Log("audio event: " + eventName);
    }

    public static class PersistentAudioSettings
    {
        public static bool? MusicMuted { get; set; }
        public static bool? MixerMuted { get; set; }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// IsReady always answers true here, while Unity Ads answers false until an ad has loaded.
        /// </summary>
        public static bool IsReady() => true;
        public static void Show() => Debug.Log("ad shown");
    }
}

namespace UnityEngine.Purchasing
{
    public static class StoreBilling
    {
        public static bool paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("purchase " + productId + (paid ? ": paid" : ": unpaid"));
            onResult(paid);
        }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogIn(Action<string> onToken) => onToken("facebook-local-user");
    }
}

public static class WechatUnity
{
    /// <summary>
    /// Always answers true here, whatever the device has installed.
    /// </summary>
    public static bool IsWechatInstalled() => true;
    public static void Login(Action<string> onToken) => onToken("wechat-local-user");
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public event ReceivedMessageDelegate OnReceivedMessage;
    /// <summary>
    /// OnWebViewShouldClose is never raised in this stub, while UniWebView raises it when the user
    /// asks to close the view.
    /// </summary>
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public string url;
    public bool openLinksInExternalBrowser;
    public UniWebViewEdgeInsets insets;
    static UniWebView shown;

    public void Load() => Debug.Log("web view loads " + url);

    public void Show()
    {
        shown = this;
        Debug.Log("web view shows " + url);
    }

    public void Hide()
    {
        if (shown == this) shown = null;
    }

    internal static void Link(string url)
    {
        if (shown != null) shown.OnReceivedMessage?.Invoke(shown, new UniWebViewMessage(url));
    }
}

/// <summary>A "uniwebview://path?key=value&amp;…" link.</summary>
public class UniWebViewMessage
{
    public string rawMessage, path;
    public NameValueCollection args;

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        Uri uri = new Uri(rawMessage);
        path = uri.Host + uri.AbsolutePath.TrimEnd('/');
        args = HttpUtility.ParseQueryString(uri.Query);
    }
}

public static class UniWebViewHelper
{
    public static int screenWidth => Screen.width / 2;
    public static int screenHeight => Screen.height / 2;
}

public struct UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}
