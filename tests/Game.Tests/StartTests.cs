using UnityEngine;
using Xunit;

/// <summary>
/// The start — elements, tables, language and the player, up to the title page.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartReachesTitleWithANewPlayer()
    {
        if (Fresh.Run()) return;

        TestGame.BootToTitle();

        Assert.Equal(eScene.Title, App.Instance.CurrentScene);
        Assert.Equal(eLang.EN, App.Instance.Lang.Current);
        Assert.Equal(50, UserProperty.Gold.Value);
        Assert.Equal(5, UserProperty.Meat.Value);
        Assert.Empty(StandIn.Exceptions);
    }
}
