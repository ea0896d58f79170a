/*
 * Lets the signed-in user edit their nickname, slogan and avatar. Show creates the prefab only
 * while none is open. Awake registers the layer, wires the buttons and fills the fields from the
 * account record. Picking an avatar in the chooser stores and previews it, and the update button
 * sends the fields through AccountData.Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

[RequireComponent(typeof(Canvas))]
public class UserProfileEditor : MonoBehaviour
{
    public Button btnAvatar;
    public Button btnUpdate;
    public Button btnClose;
    public Image imgAvatar;
    public InputField inputSlogan;
    public InputField inputNickName;
    public AvatarChooser avatarChooser;
    static UserProfileEditor Instance;
    /// <summary>
    /// Stays null until an avatar is picked, so the avatar is sent only when it changed.
    /// </summary>
    string chosenAvatar;

    public static void Show()
    {
        if (Instance == null)
        {
            GameObject obj = BundleLoader.Instance.InstantiatePrefab("Widgets", "UserProfileEditor");
            Instance = obj.GetComponent<UserProfileEditor>();
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            LayerSorter.Push(this);
            SetupHandlers();
            Render();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Render()
    {
        AccountRecord record = SingletonRecordData<AccountRecord>.record;
        UserAvatar.Set(imgAvatar, record.GetString("avatar"));
        inputNickName.text = record.GetString("nickname");
        inputSlogan.text = record.GetString("slogan");
        avatarChooser.gameObject.SetActive(false);
        // Facebook users cannot open the avatar chooser.
        if(AccountData.IsFBUser){
            btnAvatar.interactable = false;
        }
    }

    void SetupHandlers()
    {
        btnAvatar.onClick.AddListener(avatarChooser.Show);
        btnClose.onClick.AddListener(Close);
        btnUpdate.onClick.AddListener(UpdateData);
        avatarChooser.onAvatarChosen.AddListener(SetAvatar);
    }



    void SetAvatar(string avatar)
    {
        // The chooser is closed before the selection is previewed in the editor's own image.
        avatarChooser.Close();
        chosenAvatar = avatar;
        UserAvatar.Set(imgAvatar, avatar);
    }

    void UpdateData()
    {
        // Slogan and nickname are always sent, even when unchanged.
        Dictionary<String, string> data = new Dictionary<String, string> { { "slogan", inputSlogan.text }, { "nickname", inputNickName.text } };
        if (chosenAvatar != null)
        {
            data["avatar"] = chosenAvatar;
        }
        // On success a notice is shown and the editor stays open; no failure callback is given.
        AccountData.Update(data, () => {
            Notice.Show(LocalizationManager.GetTermTranslation("update_success"));            
        }, null);
    }

    void Close()
    {
        LayerSorter.Pop(gameObject);
        Destroy(gameObject);
    }
}
