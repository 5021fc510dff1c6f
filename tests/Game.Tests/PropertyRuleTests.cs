using System.Collections.Generic;
using Xunit;

/// <summary>
/// PropertyIO, the purse behind gold, candy and meat: what a spend takes and what it tells the
/// world page's listeners.
/// </summary>
public class PropertyRuleTests
{
    [Fact]
    public void TakeOutSpendsCodesInOrderAndOnlyWhatTheTotalCovers()
    {
        if (Fresh.Run()) return;

        PropertyIO candy = new PropertyIO();
        candy.Property[ePropertyCode.FREE_GAME].Value = 50;
        candy.Property[ePropertyCode.PAID].Value = 30;
        List<long> heard = new List<long>();
        candy.OnChange.Subscribe(heard.Add);

        Assert.False(candy.TakeOut(81));
        Assert.Equal(80, candy.Value);
        Assert.Empty(heard);

        Assert.True(candy.TakeOut(60));
        Assert.Equal(0, candy.Property[ePropertyCode.PAID].Value);
        Assert.Equal(20, candy.Property[ePropertyCode.FREE_GAME].Value);
        Assert.Equal(new long[] { -60 }, heard);
    }
}
