/*
 * Keeps an Image showing the account's avatar and opens the user profile on click.
 */
using UnityEngine;
using UnityEngine.UI;
using AccountSystem;
using I2.Loc;
using LitJson;

public class CurrentAvatar : MonoBehaviour
{
    Image imgAvatar;
    Button btnProfile;
    string avatar;

    void Awake()
    {
        imgAvatar = GetComponent<Image>();
        btnProfile = GetComponent<Button>();
        btnProfile.onClick.AddListener(UserProfile.Show);
    }

    void Update()
    {
        // Polled each frame. The Image is updated only when AccountData.avatar is non-null and
        // differs from the last one set.
        if (AccountData.avatar != null && AccountData.avatar != avatar)
        {
            Debug.Log("avatar ==> " + avatar);
            avatar = AccountData.avatar;
            UserAvatar.Set(imgAvatar, avatar);
        }
    }
}
