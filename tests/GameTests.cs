using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void ABrokenSwitchRaisesFearUntilAimAndClickTurnItBackOn()
    {
        Session s = new Session();
        s.StartGame();
        s.Do("wait 18");
        string broken = Assert.Single(s.BrokenSwitches());
        Assert.NotNull(s.Shown("LightsOff"));
        float fear = s.Field("FearBar", "fill");
        s.Do("wait 3");
        Assert.Equal(fear + 3 / 150f, s.Field("FearBar", "fill"), 2);

        s.Aim(broken);
        Assert.Equal("CLICK TO TURN ON", s.Text("Cursor"));
        Assert.Equal("sprite alpha 1.00", s.Shown("ObjectClick"));
        s.Do("mouse", "wait 0.6");
        Assert.Equal("green", s.Material(broken + "Lever"));
        Assert.Null(s.Shown("LightsOff"));
        fear = s.Field("FearBar", "fill");
        s.Do("wait 5");
        Assert.True(s.Field("FearBar", "fill") < fear);
    }
}
