using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A button an avatar, each named after its avatar.
/// </summary>
public class AvatarChooser : MonoBehaviour
{
    public UnityEvent<string> onAvatarChosen = new UnityEvent<string>();

    void Awake()
    {
        foreach (Button button in GetComponentsInChildren<Button>())
        {
            string avatar = button.name;
            UserAvatar.Set(button.GetComponent<Image>(), avatar);
            button.onClick.AddListener(() => { onAvatarChosen.Invoke(avatar); });
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
