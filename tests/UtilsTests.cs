using System;
using Assets.Plugins.Core;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilsTests
{
    [Fact]
    public void TicksGoToAndFromDatesAndSeconds()
    {
        var date = new DateTime(2026, 12, 13, 10, 30, 0);
        Assert.Equal(date, Utils.IntToDate(Utils.DateToInt(date)));
        Assert.Equal(20 * TimeSpan.TicksPerSecond, Utils.SecondsToTicks(20));
        Assert.Equal(20, Utils.TicksToSeconds(Utils.SecondsToTicks(20)));
        Assert.Equal(1, Utils.TicksToSeconds(1));
    }
}
