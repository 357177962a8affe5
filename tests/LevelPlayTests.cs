using UnityEngine;
using Xunit;

public class LevelPlayTests : GameTest
{
    [Fact]
    public void TimerCountsDownAsMinutesAndSecondsAndHoldsWhenPaused()
    {
        var level = new Level(initialTime: 90);
        Host.Frames(5, 0.5f);
        Assert.Equal(87.5f, level.timer.RemainingTime(), 3);
        Assert.Equal("01:27", level.timer.timerDisplay.text);
        level.timer.Pause();
        Host.Frames(4, 0.5f);
        Assert.Equal(87.5f, level.timer.RemainingTime(), 3);
        level.timer.UnPause();
        level.timer.AddTime();
        Host.Frame(0.5f);
        Assert.Equal("02:12", level.timer.timerDisplay.text);
    }
}
