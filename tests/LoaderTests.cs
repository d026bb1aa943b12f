/*
 * Runs the loader from launch and records each progress-bar value. The bar appears between 2.9 and
 * 3.1 seconds, and two seconds later the room scene has loaded with several values ending at 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoaderTests
{
    [Fact]
    public void IntroPlaysThenTheBarFillsAndTheRoomLoads()
    {
        TestGame.Start();
        Loader l = LoaderScene.loader;
        List<float> values = new List<float>();
        l.progressBar.OnChange(values.Add);
        Engine.Run(2.9f);
        Assert.False(l.progressBarHolder.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.progressBarHolder.activeSelf);
        Assert.Equal(0, Engine.Scene);
        Engine.Run(2);
        Assert.Equal(1, Engine.Scene);
        Assert.True(values.Count > 2);
        Assert.Equal(1, values[values.Count - 1]);
    }
}
