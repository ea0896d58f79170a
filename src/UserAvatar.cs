/*
 * Sets an image's sprite to the resource at Avatars/ plus the given name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UserAvatar
{
    public static void Set(Image image, string name)
    {
        image.sprite = Resources.Load<Sprite>("Avatars/" + name);
    }
}
