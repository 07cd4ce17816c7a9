/*
 * Checks that holding left Ctrl and left Alt together hides the PC/WebGL interface panel and that
 * a second hold shows it again, on a hand-built Interface object that carries the controller, its
 * tag and both panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class GlobalInterfaceTests
{
    [Fact]
    public void CtrlAltHidesAndShowsInterface()
    {
        Host.Reset();
        Host.Echo = false;
        GlobalInterfaceController gic = null;
        Host.Build(() =>
        {
            var ui = new GameObject("Interface", typeof(CanvasScaler));
            ui.tag = "GlobalInterfaceController";
            gic = ui.AddComponent<GlobalInterfaceController>();
            gic.Panel_interface_PC_WebGL = new GameObject("Panel_interface_PC_WebGL");
            gic.Panel_interface_Android = new GameObject("Panel_interface_Android");
        });
        Host.Frame();
        var panel = gic.Panel_interface_PC_WebGL;
        Assert.True(panel.activeSelf);
        Press(0.2f);
        Assert.False(panel.activeSelf);
        Press(0.1f);
        Assert.True(panel.activeSelf);
    }

    /// <summary>
    /// One press: both keys down for the given simulated time, then both up, followed by one more
    /// frame.
    /// </summary>
    static void Press(float seconds)
    {
        Host.Hold("left ctrl", true);
        Host.Hold("left alt", true);
        Host.Run(seconds);
        Host.Hold("left ctrl", false);
        Host.Hold("left alt", false);
        Host.Frame();
    }
}
