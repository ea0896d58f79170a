/*
 * Sends every server request. Post builds a form from the given fields plus the stored session,
 * sends it, and parses the reply as JSON. A failed request, or a reply carrying an "error" key,
 * goes to onError. Otherwise any session, account and settings in the reply are stored before
 * onSuccess runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public static class AppData
{
    public static JsonData SettingsData;

    static string _session;

    public static void Post(string path, Dictionary<string, string> data, Action<JsonData> onSuccess = null, Action<string, JsonData> onError = null)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> field in data)
        {
            form.AddField(field.Key, field.Value);
        }
        if (_session != null)
        {
            form.AddField("session", _session);
        }

        WWW www = new WWW(AppInfo.HttpServerBaseUrl + path, form);
        JsonData answer = string.IsNullOrEmpty(www.error) ? JsonMapper.ToObject(www.text) : null;
        if (answer == null || answer.ContainsKey("error"))
        {
            string error = answer == null ? www.error : answer["error"].ToString();
            Debug.Log("post " + path + " failed: " + error);
            if (onError != null) { onError(error, answer); }
            return;
        }

        // These values are stored before onSuccess, so callbacks already see the new account
        // record and settings.
        if (answer.ContainsKey("session")) { _session = answer["session"].ToString(); }
        if (answer.ContainsKey("account")) { SingletonRecordData<AccountRecord>.record = new AccountRecord(answer["account"]); }
        if (answer.ContainsKey("settings")) { SettingsData = answer["settings"]; }
        if (onSuccess != null) { onSuccess(answer); }
    }
}
