/*
 * Runs frames from a fresh start until the Load scene ends, keeping the load slider's last value,
 * then checks that the bar reached 1, the Menu opened showing bike MotorShow01 and gold reads 0.
 */
using UnityEngine;
using Xunit;

public class LoadTests
{
    [Fact]
    public void LoadingCountsToFullAndOpensTheMenuOnTheFirstBike()
    {
        using (Play play = new Play())
        {
            float bar = 0;
            while (Application.loadedLevelName == "Load")
            {
                Engine.Frame();
                GameObject progress = Engine.Lookup("LoadUI/Main/LoadProgress");
                // The slider object can be missing on some frames, so bar keeps the last value
                // that was seen.
                if (progress != null) bar = progress.GetComponent<UISlider>().value;
            }
            Assert.Equal(1f, bar);
            Assert.Equal("Menu", Application.loadedLevelName);
            play.Run(1);
            Assert.StartsWith("MotorShow01", ShowCamera.Target.name);
            Assert.Equal("0", Play.Text("MainUI/Main/StateBar/Gold"));
        }
    }
}
