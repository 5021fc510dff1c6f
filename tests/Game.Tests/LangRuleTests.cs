using System.Globalization;
using Xunit;

/// <summary>
/// App.Localize's number and time formats, read from the shipped Localize rows (units K M B T Q,
/// times {0}d {0}h {0}m), at the points where they switch.
/// </summary>
public class LangRuleTests
{
    [Fact]
    public void NumbersTakeAUnitFromTenThousandOn()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        App.Localize lang = App.Instance.Lang;

        Assert.Equal("9,999", lang.Unit(9999));
        Assert.Equal("10K", lang.Unit(10000));
        Assert.Equal("12.3K", lang.Unit(12345));
        Assert.Equal("100K", lang.Unit(100000));
        Assert.Equal("1.2M", lang.Unit(1234567));
        Assert.Equal("250M", lang.Unit(250000000));
        Assert.Equal("1B", lang.Unit(1e9));
        Assert.Equal("1T", lang.Unit(1e12));
        Assert.Equal("1.5Q", lang.Unit(1.5e15));
        Assert.Equal("12.3K", lang.Gold(12345));
        Assert.Equal("999,999,999", lang.Gold(999999999, false));
        Assert.Equal("1B", lang.Gold(1000000000, false));
    }

    [Fact]
    public void TimesSwitchUnitsAtTheirBoundaries()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();
        App.Localize lang = App.Instance.Lang;

        // Shop speed buff: minutes, hours, then days once more than 20 hours are left.
        Assert.Equal("59m", lang.TimeMinToDD(59));
        Assert.Equal("1h", lang.TimeMinToDD(60));
        Assert.Equal("20h", lang.TimeMinToDD(20 * 60 + 59));
        Assert.Equal("1d", lang.TimeMinToDD(21 * 60));
        Assert.Equal("1d", lang.TimeMinToDD(24 * 60 + 20 * 60 + 59));
        Assert.Equal("2d", lang.TimeMinToDD(24 * 60 + 21 * 60));
        // Cooking and ad countdowns: the hour part shows from one hour on.
        Assert.Equal("59:59", lang.TimeSecToHHMMSS(3599));
        Assert.Equal("01:00:00", lang.TimeSecToHHMMSS(3600));
        Assert.Equal("10:00:05", lang.TimeSecToHHMMSS(36005.7));
    }
}
