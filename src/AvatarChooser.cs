/*
 * Turns each child button into an avatar choice named after the button. Each button shows that
 * avatar and raises onAvatarChosen with the name when clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AvatarChooser : MonoBehaviour
{
    public UnityEvent<string> onAvatarChosen = new UnityEvent<string>();

    void Awake()
    {
        foreach (Button button in GetComponentsInChildren<Button>())
        {
            // The name is copied into a local so each listener keeps its own button's name.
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
