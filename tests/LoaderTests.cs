/*
 * Builds SpinWheelnew, GenericLoader and GameHistoryItem on bare GameObjects without opening a
 * game: the wheel's timed and instant turns, the loader's progress and text, and the history
 * item's click callback. Host.Clear at the start of each test empties the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The classes that build on the stand-ins alone: SpinWheelnew, GenericLoader, GameHistoryItem.
/// </summary>
public class LoaderTests
{
    const float Frame = 1f / 30;

    // Ten prizes (36° each), three full turns of 1 s each, aimed at gameItemNumber[temp] = 4, i.e. 144°.
    static SpinWheelnew Wheel()
    {
        var wheel = new GameObject("Wheel").AddComponent<SpinWheelnew>();
        wheel.prize = Enumerable.Range(0, 10).ToList();
        wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1) };
        wheel.randomTime = 3;
        wheel.swNum = 1;
        wheel.gameItemNumber = new[] { 7, 4 };
        wheel.temp = 1;
        // One frame runs before the wheel is returned, so Unity's start-up for it takes place.
        Host.Frame(Frame);
        return wheel;
    }

    [Fact]
    public void StartRotationTurnsTheWheelOverTimeToTheSlot()
    {
        Host.Clear();
        var wheel = Wheel();
        wheel.startRotation("4", 0);
        // With a linear curve, 1.5 of 3 seconds covers half of 3 × 360 + 144 = 1224°, so 612°,
        // which shows as 252°.
        Host.Run(1.5f);
        float midway = wheel.transform.eulerAngles.z;
        Assert.InRange(midway, 250f, 254f);
        // Well past the 3 seconds the wheel rests on slot 4's 144°.
        Host.Run(2);
        Assert.Equal(144f, wheel.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void StartRotationImmediateSnapsToTheSlot()
    {
        Host.Clear();
        var wheel = Wheel();
        wheel.startRotationImmediate("4", 0);
        Host.Frame(Frame);
        Assert.Equal(144f, wheel.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void LoaderSliderFollowsProgressAndTextGoesToChildOne()
    {
        Host.Clear();
        var loader = new GameObject("Loader").AddComponent<GenericLoader>();
        var slider = new GameObject("Slider").AddComponent<Slider>();
        var text = new GameObject("LoadingTxt").AddComponent<Text>();
        slider.transform.SetParent(loader.transform);
        text.transform.SetParent(loader.transform);
        loader.slider = slider;
        loader.SetProgress(0.4f);
        // SetProgress does not move the slider at once; the value appears after the next frame.
        Assert.Equal(0f, slider.value);
        Host.Frame(Frame);
        Assert.Equal(0.4f, slider.value);
        // The text goes to the loader's second child, where the Text was attached.
        loader.SetLoadingTxt("Loading 40%");
        Assert.Equal("Loading 40%", text.text);
    }

    [Fact]
    public void HistoryItemHandsItsNameToTheCallback()
    {
        Host.Clear();
        var item = new GameObject("123").AddComponent<GameHistoryItem>();
        string picked = null;
        item.Init(name => picked = name);
        var button = item.GetComponent<Button>();
        // The listener is added here, so the click reaches selectButton, which passes the object's
        // name "123" on.
        button.onClick.AddListener(item.selectButton);
        Host.Click(item.gameObject);
        Assert.Equal("123", picked);
    }
}
