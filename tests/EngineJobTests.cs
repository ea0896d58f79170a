/*
 * Drives three widgets through their own methods rather than typed commands: a wheel of eight
 * amounts, a progress indicator and a chat bubble. Each test boots the lobby with Open, advances
 * simulated time with Player.Wait and checks state at fixed moments, so the asserted times bound
 * how long each animation may take.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Lobby;

public class EngineJobTests
{
    [Fact]
    public void WheelLaysOutTheChoicesAndBringsItemNToTheTarget()
    {
        Open();
        Wheel wheel = Object.FindObjectOfType<Wheel>();
        Transform[] items = wheel.board.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
        Assert.Equal("100 200 500 1000 2000 5000 10000 50000", string.Join(" ", items.Select(t => t.GetComponent<Text>().text)));
        // Angle(n) is 90 only when item n's world z angle is 0 modulo 360; for example, a z of 270
        // gives (90 + 270) % 360 = 0.
        float Angle(int n) => (90 + items[n].eulerAngles.z) % 360;
        wheel.Rotate(2);
        Player.Wait(3);
        // Three seconds in, item 2 must not yet be at the target. By 6.1 seconds it must rest
        // there to two decimal places, so a spin ends between those times.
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
        Open();
        CollectionIndicator indicator = Object.FindObjectOfType<CollectionIndicator>();
        Slider slider = indicator.GetComponent<Slider>();
        indicator.Render(5);
        Player.Wait(0.5f);
        Assert.True(slider.value < 0.5f && indicator.txtProgress.text == "" && indicator.effect.isPlaying);
        Player.Wait(0.6f);
        // Float equality is exact, so for 5 of 10 the fill must land on 0.55 rather than only
        // approach it; Reset later puts the bar at 0.1, not 0.
        Assert.True(slider.value == 0.55f && indicator.txtProgress.text == "5 / 10" && !indicator.effect.isPlaying);
        indicator.Render(20);
        Player.Wait(1.1f);
        Assert.True(slider.value == 1 && indicator.txtProgress.text == "10 / 10");
        indicator.Reset();
        Assert.Equal(0.1f, slider.value);
    }

    [Fact]
    public void ChatBoxFollowsItsTargetTakesTheSortingAndGoesAfterFiveSeconds()
    {
        Open();
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(9, 1, 0);
        Canvas layer = new GameObject("Layer").AddComponent<SortingOrderUpdator>().GetComponent<Canvas>();
        layer.sortingOrder = 7;
        ChatBox box = ChatBox.ShowBoxMessage(AssetBundle.LoadFromFile("Widgets").LoadAsset<GameObject>("ChatBox"), "hello", Resources.Load<Sprite>("m002"), target, layer.GetComponent<SortingOrderUpdator>());
        Player.Wait(0.5f);
        Assert.Equal("hello m002", box.Root.Find("Text").GetComponent<Text>().text + " " + box.Root.Find("Avatar/Image").GetComponent<Image>().sprite.name);
        Assert.Equal("(4.68, 1.175, 0) 9 7", box.Root.position + " " + box.Root.Find("Arrow").position.x + " " + box.GetComponent<Canvas>().sortingOrder);
        layer.sortingOrder = 12;
        Player.Wait(4);
        Assert.True(box.GetComponent<Canvas>().sortingOrder == 12 && box != null);
        Player.Wait(0.7f);
        // At 5.2 seconds in all the box has been destroyed; == null also holds for a destroyed
        // object.
        Assert.True(box == null);
    }
}
