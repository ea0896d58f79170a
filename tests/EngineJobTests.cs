using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineJobTests
{
    [Fact]
    public void WheelLaysOutTheChoicesAndBringsItemNToTheTarget()
    {
        Lobby.Open();
        Wheel wheel = Object.FindObjectOfType<Wheel>();
        Transform[] items = wheel.board.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "100", "200", "500", "1000", "2000", "5000", "10000", "50000" }, items.Select(t => t.GetComponent<Text>().text));
        // Item 0 stands at 90 degrees; item n at 45 n further.
        float Angle(int n) => (90 + items[n].eulerAngles.z) % 360;
        Assert.Equal(180, Angle(2), 2);

        wheel.Rotate(2);
        Player.Wait(3);
        Assert.NotEqual(90, Angle(2), 0);
        Player.Wait(3.1f);
        Assert.Equal(90, Angle(2), 2);

        wheel.Rotate(5);
        Player.Wait(6.1f);
        Assert.Equal(90, Angle(5), 2);
    }

    [Fact]
    public void CollectionIndicatorFillsOverOneSecondCappedAtTarget()
    {
        Lobby.Open();
        CollectionIndicator indicator = Object.FindObjectOfType<CollectionIndicator>();
        Slider slider = indicator.GetComponent<Slider>();

        indicator.Render(5);
        Player.Wait(0.5f);
        Assert.InRange(slider.value, 0.2f, 0.5f);
        Assert.Equal("", indicator.txtProgress.text);
        Assert.True(indicator.effect.isPlaying);
        Player.Wait(0.6f);
        Assert.Equal(0.55f, slider.value, 3);
        Assert.Equal("5 / 10", indicator.txtProgress.text);
        Assert.False(indicator.effect.isPlaying);

        indicator.Render(20);
        Player.Wait(1.1f);
        Assert.Equal(1, slider.value, 3);
        Assert.Equal("10 / 10", indicator.txtProgress.text);

        indicator.Reset();
        Assert.Equal(0.1f, slider.value, 3);
    }

    [Fact]
    public void ChatBoxFollowsItsTargetTakesTheSortingAndGoesAfterFiveSeconds()
    {
        Lobby.Open();
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(9, 1, 0);
        SortingOrderUpdator updator = new GameObject("Layer").AddComponent<SortingOrderUpdator>();
        updator.GetComponent<Canvas>().sortingOrder = 7;
        Sprite avatar = Resources.Load<Sprite>("Avatars/m002");
        GameObject prefab = AssetBundle.LoadFromFile("Widgets").LoadAsset<GameObject>("ChatBox");

        ChatBox box = ChatBox.ShowBoxMessage(prefab, "hello", avatar, target, updator);
        Assert.False(box.Root.gameObject.activeSelf);
        Player.Wait(0.5f);
        Assert.True(box.Root.gameObject.activeSelf);
        Assert.Equal("hello", box.Root.Find("Text").GetComponent<Text>().text);
        Assert.Same(avatar, box.Root.Find("Avatar/Image").GetComponent<Image>().sprite);
        // Held inside the bounds, 5.68 less half of its 200 width; the arrow still points at the target.
        Assert.Equal(4.68f, box.Root.position.x, 3);
        Assert.Equal(1 + 0.85f / 2 - 0.25f, box.Root.position.y, 3);
        Assert.Equal(9, box.Root.Find("Arrow").position.x, 3);
        Assert.Equal(7, box.GetComponent<Canvas>().sortingOrder);

        updator.GetComponent<Canvas>().sortingOrder = 12;
        Player.Wait(4);
        Assert.Equal(12, box.GetComponent<Canvas>().sortingOrder);
        Assert.True(box != null);
        Player.Wait(0.7f);
        Assert.True(box == null);
    }
}
