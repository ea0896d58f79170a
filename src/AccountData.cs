/*
 * Signs the player in and keeps the account's fields in step with the server, always through
 * AppData.Post. Device login keeps a device id in PlayerPrefs and calls back on success. Facebook
 * and WeChat logins pass their token to Bind, whose errors go to ErrorHandler. Account values are
 * read from the AccountRecord that AppData stores from each answer, and Logout clears that record
 * before reloading Boot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using LitJson;

/// <summary>
/// Sign-in, binding and the account's own fields. The device id is kept in PlayerPrefs.
/// </summary>
public static class AccountData
{
    /// <summary>
    /// Returns null until an account record is ready; AccountType reads the record without that
    /// check.
    /// </summary>
    public static string avatar { get { return SingletonRecordData<AccountRecord>.Ready ? SingletonRecordData<AccountRecord>.GetString("avatar") : null; } }

    public static string AccountType { get { return SingletonRecordData<AccountRecord>.GetString("account_type"); } }

    public static bool IsFBUser { get { return AccountType.Equals("facebook"); } }

    public static void LoginByDevice(Action onSuccess)
    {
        // A fresh Guid is made on every call but used only when no id is stored yet. Saving it
        // straight away makes the first id stick for later logins.
        string deviceID = PlayerPrefs.GetString("device_id", Guid.NewGuid().ToString());
        PlayerPrefs.SetString("device_id", deviceID);
        Dictionary<string, string> data = new Dictionary<string, string> { { "device_id", deviceID }, { "locale", AppInfo.Locale } };
        // Only a success callback is passed, so a failed login calls nothing here.
        AppData.Post("login", data, (answer) => { onSuccess(); });
    }

    public static void LoginByFB()
    {
        FB.LogIn((token) => { Bind("facebook", token); });
    }

    public static void LoginByWechat()
    {
        WechatUnity.Login((token) => { Bind("wechat", token); });
    }

    static void Bind(string accountType, string token)
    {
        AppData.Post("bind", new Dictionary<string, string> { { "type", accountType }, { "token", token } }, null, ErrorHandler.Show);
    }

    public static void Update(Dictionary<string, string> data, Action onSuccess, Action<string, JsonData> onError)
    {
        AppData.Post("account", data, (answer) =>
        {
            if (onSuccess != null) { onSuccess(); }
        }, onError);
    }

    public static void Update(string key, string value)
    {
        Update(new Dictionary<string, string> { { key, value } }, null, null);
    }

    public static void Logout(Action onSuccess, Action<string, JsonData> onError)
    {
        AppData.Post("logout", new Dictionary<string, string>(), (answer) =>
        {
            // The record is cleared before Boot loads, so the next login starts without the old
            // account.
            SingletonRecordData<AccountRecord>.record = null;
            SceneManager.LoadScene("Boot");
            if (onSuccess != null) { onSuccess(); }
        }, onError);
    }
}
