/*
 * Builds the settings menu as two parallel arrays, labels and actions, which are handed to
 * MenuBox. Language is always the first entry. The next entries depend on the account type: a
 * logout entry for facebook, wechat or email accounts, and binding options for device accounts.
 * Broadcast, sound and recording toggles follow, and their labels are read from the current state
 * when the menu is built. A cancel entry with an empty action comes last. Each toggle flips a
 * persisted flag, and the new state only appears the next time the menu opens.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
using DarkTonic.MasterAudio;

public static class UserSetting
{
    /// <summary>
    /// Translates the term "logout_from_&lt;type&gt;" and substitutes the account into {ACCOUNT}.
    /// For example, "email" with the account's email fills the email logout label.
    /// </summary>
    static string LogoutLabel(string accountType, string account)
    {
        string label = LocalizationManager.GetTermTranslation("logout_from_" + accountType);
        return label.Replace("{ACCOUNT}", account);
    } 

    public static void Show()
    {
       
        // Labels and actions must stay index-aligned, because MenuBox pairs them by position.
        // Every label Add is followed by exactly one action Add.
        List<string> optionLabels = new List<string>();
        List<UnityAction> optionActions = new List<UnityAction>();

        optionLabels.Add("Language/語言");
        optionActions.Add(ShowLanguageOptions);

        if(AccountData.AccountType.Equals("facebook")){
            optionLabels.Add(LogoutLabel("facebook", SingletonRecordData<AccountRecord>.GetString("nickname")));
            optionActions.Add(() => {
                AccountData.Logout(null,null);
            });
        }
        else if(AccountData.AccountType.Equals("wechat")){
            optionLabels.Add(LogoutLabel("wechat", SingletonRecordData<AccountRecord>.GetString("nickname")));
            optionActions.Add(() => {
                AccountData.Logout(null,null);
            });
        }
        else if(AccountData.AccountType.Equals("email"))
        {
            // Email accounts are labelled with the email address, not the nickname.
            optionLabels.Add(LogoutLabel("email", SingletonRecordData<AccountRecord>.GetString("email")));
            optionActions.Add(() => {
                AccountData.Logout(null,null);
            });
        }
        else if(AccountData.AccountType.Equals("device"))
        {
            // Device accounts get no logout entry; they are offered ways to bind an email,
            // Facebook or WeChat login instead.
            optionLabels.Add(LocalizationManager.GetTermTranslation("bind_email"));
            optionActions.Add(() => {
                UserPasswordEditor.Show();
            });

            optionLabels.Add(LocalizationManager.GetTermTranslation("bind_facebook"));
            optionActions.Add(() => {
                AccountData.LoginByFB();
            });
            // The WeChat option appears only when the WeChat app is installed.
            if(WechatUnity.IsWechatInstalled())
            {
                optionLabels.Add(LocalizationManager.GetTermTranslation("bind_wechat"));
                optionActions.Add(() => {
                    AccountData.LoginByWechat();
                });
            }
           
        }
        // These labels are evaluated now. For example, with broadcast enabled this adds the
        // "setting_turn_broadcast_off" translation.
        optionLabels.Add(BroadcastLabel);
        optionActions.Add(ToggleBroadcast);
        optionLabels.Add(SoundLabel);
        optionActions.Add(ToggleSound);
        
        optionLabels.Add(RecordVideoLabel);
        optionActions.Add(ToggleRecording);

        optionLabels.Add(ScriptLocalization.Get("cancel"));
        optionActions.Add(() => {
        });


       

        MenuBox.Show(optionLabels.ToArray(), optionActions.ToArray());

    }

    static void ToggleRecording()
    {
        AppInfo.RecordingEnabled = !AppInfo.RecordingEnabled;
    }
    static string RecordVideoLabel
    {
        get
        {
            string key = AppInfo.RecordingEnabled ? "setting_turn_recording_off" : "setting_turn_recording_on";
            return LocalizationManager.GetTermTranslation(key);
         }
    }


    static void ToggleBroadcast()
    {
        AppInfo.BroadcastEnabled = !AppInfo.BroadcastEnabled;
    }
    static string BroadcastLabel
    {
        get
        {
            string key = AppInfo.BroadcastEnabled ? "setting_turn_broadcast_off" : "setting_turn_broadcast_on";
            return LocalizationManager.GetTermTranslation(key);
         }
    }


    static bool Mute
    {
        // An unset MusicMuted counts as not muted.
        get { return PersistentAudioSettings.MusicMuted ?? false; }
    }



    static void ToggleSound()
    {
        // Mute reads only MusicMuted, so setting MixerMuted first does not change the second read.
        // Both flags end up as the opposite of the previous music state.
        PersistentAudioSettings.MixerMuted = !Mute;
        PersistentAudioSettings.MusicMuted = !Mute;
    }

    static string SoundLabel
    {
        get
        {
            // When currently muted, the entry offers to turn sound on.
            string key = Mute ? "setting_turn_sound_on" : "setting_turn_sound_off";
            return LocalizationManager.GetTermTranslation(key);
        }
    }


    static void ShowLanguageOptions()
    {


        // Language names are shown in their own scripts; only the cancel label is localized. The
        // actions follow the same order.
        string[] labels = { "English", "简体中文", "正體中文", ScriptLocalization.Get("cancel") };

        UnityAction[] actions = {
            () => { ChangeLanguage("English"); },
            () => { ChangeLanguage("Chinese"); },
            () => { ChangeLanguage("Chinese (Traditional)"); },
            () => { }
        };
        MenuBox.Show(labels, actions);

    }

    static void ChangeLanguage(string language)
    {
        // The switch happens only for a known language that differs from the current one. The new
        // locale code is then saved to the account.
        if (LocalizationManager.HasLanguage(language) && !LocalizationManager.CurrentLanguage.Equals(language))
        {
            LocalizationManager.CurrentLanguage = language;
            AccountData.Update("locale", LocalizationManager.CurrentLanguageCode);
        }
    }


}
