/*
 * Checks ProGrids helpers on their own: axis masks, snap-unit values and vector sums. Then, in the
 * loaded Combat scene, it checks array membership and frustum tests against the main camera.
 */
using ProGrids;
using UnityEngine;
using Xunit;

public class ProGridsTests : GameTest
{
    [Fact]
    public void MasksUnitsAndExtensions()
    {
        var v = new Vector3(2, 3, 4);
        // InverseAxisMask zeroes the named axis. NegX clears x just as X would.
        Assert.Equal(new Vector3(0, 3, 4), pg_Enum.InverseAxisMask(v, Axis.NegX));
        Assert.Equal(new Vector3(0, 3, 0), pg_Enum.AxisMask(v, Axis.Y));
        Assert.Equal(new Vector3(2, 3, 0), pg_Enum.InverseAxisMask(v, Axis.Z));
        Assert.Equal(0.3048f, pg_Enum.SnapUnitValue(SnapUnit.Foot));
        Assert.Equal(0.001f, pg_Enum.SnapUnitValue(SnapUnit.Millimeter));
        // Sum adds the three components: 2 + 3 + 4 = 9.
        Assert.Equal(9f, v.Sum());

        Load("Combat");
        Camera cam = Camera.main;
        Transform[] ts = { cam.transform };
        // Contains must be an extension method here: arrays have no public Contains, and
        // System.Linq is not imported.
        Assert.True(ts.Contains(cam.transform));
        Assert.False(ts.Contains(Find<CombatManager>().transform));
        Assert.True(cam.InFrustum(cam.transform.position + cam.transform.forward * 5));
        Assert.False(cam.InFrustum(cam.transform.position - cam.transform.forward * 5));
        // A point at depth 5 but 50 units to the side lies outside the view.
        Assert.False(cam.InFrustum(cam.transform.position + new Vector3(50, 0, 5)));
    }
}
