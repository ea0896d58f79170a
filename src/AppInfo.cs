/*
 * Holds app-wide settings: the server address, the locale and two PlayerPrefs switches. The server
 * map is loaded from the "servers" resource on first use, and the server name stored in
 * PlayerPrefs picks its URL.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using I2.Loc;
using LitJson;

public static class AppInfo
{
    public const string VersionString = "1.0.0";

    static Dictionary<string, string> _serverMap;

    public static Dictionary<string, string> ServerMap
    {
        get
        {
            if (_serverMap == null)
            {
                _serverMap = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("servers").text);
            }
            return _serverMap;
        }
    }

    public static string HttpServerBaseUrl
    {
        get
        {
            string url;
            // An unknown or unset server name falls back to the first value in the map.
            return ServerMap.TryGetValue(PlayerPrefs.GetString("server"), out url) ? url : ServerMap.Values.First();
        }
    }

    public static string HttpServerUrl { get { return HttpServerBaseUrl + "web/"; } }

    public static string Locale { get { return LocalizationManager.CurrentLanguageCode; } }

    public static bool RecordingEnabled
    {
        // When nothing is stored, recording defaults to off and broadcast to on; each is saved as
        // 1 or 0.
        get { return PlayerPrefs.GetInt("recording_enabled", 0) == 1; }
        set { PlayerPrefs.SetInt("recording_enabled", value ? 1 : 0); }
    }

    public static bool BroadcastEnabled
    {
        get { return PlayerPrefs.GetInt("broadcast_enabled", 1) == 1; }
        set { PlayerPrefs.SetInt("broadcast_enabled", value ? 1 : 0); }
    }
}
