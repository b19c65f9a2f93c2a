/*
 * Tests call the draw method the way the example program does and check the single solid left in
 * the static drawing. The constructor empties the shared Drawing.Objects before each test, because
 * xUnit makes a new instance for every test and Draw expects exactly one object to remain. The
 * default parameters give a 6000-long run along +x from (100, 200, 300). Against that run the
 * tests check colour and extended data, how the section turns with the run's direction, the skew
 * angle a and the tilt P.
 */
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DrawMethodTests
{
    public DrawMethodTests() => Drawing.Objects.Clear();

    // Draws one element as the host does and returns what is left in the drawing.
    static DrawingObject Draw(string color = "#102030", params (string key, double value)[] changes)
    {
        var (families, action) = new DrawMethod_YZXZYYLJZB_N_Z_NBB.DrawMethod_YZXZYYLJZB_N_Z_NBB().DrawMethod();
        var s = new Dictionary<string, string> { ["族名"] = families[0], ["color"] = color };
        var d = new Dictionary<string, double>
        {
            ["X0"] = 100, ["Y0"] = 200, ["Z0"] = 300, ["X1"] = 6100, ["Y1"] = 200, ["Z1"] = 300, ["H1"] = 1200, ["H5"] = 200,
            ["H6"] = 300, ["W4"] = 250, ["W5"] = 100, ["W8"] = 600, ["a"] = 90, ["P"] = 0,
        };
        foreach (var (key, value) in changes)
        {
            d[key] = value;
        }
        action(s, d, new List<ulong>());
        return Drawing.Objects.Values.Single();
    }

    [Fact]
    public void DrawsOneSolidWithItsChannelBetweenTheEndPoints()
    {
        var solid = Draw();

        Assert.Equal(0x102030, solid.Color.ToArgb() & 0xFFFFFF);
        Assert.Equal("#102030", solid.XData["color"]);
        Assert.Equal("YZXZYYLJZB_N_D_Z_NBB", solid.XData["族名"]);
        Assert.Equal("6100", solid.XData["X1"]);
        // The 2 string entries plus the 14 numeric ones give 16 extended data entries.
        Assert.Equal(16, solid.XData.Count);
        // All points in a section share one x, so the first section stands at X0 = 100 and the
        // last at X1 = 6100.
        Assert.Equal(new[] { 100.0, 6100.0 }, solid.Sections.Select(points => points.Select(p => Math.Round(p.X)).Distinct().Single()));
        Assert.Equal(new[] { 100.0, 6100.0 }, solid.Holes.Select(points => points.Select(p => Math.Round(p.X)).Distinct().Single()));
        // The bottom edge lies at Z0 and the channel's floor at Z0 + H6.
        Assert.Equal(300, solid.Sections[0][4].Z, 6);
        Assert.Equal(600, solid.Holes[0][3].Z, 6);
    }

    [Theory]
    [InlineData(6100, 200)]
    [InlineData(-5900, 200)]
    [InlineData(100, -5800)]
    public void TurnsTheSectionAcrossTheRunWithTheSameSideOnTheRight(double x1, double y1)
    {
        var solid = Draw(changes: new[] { ("X1", x1), ("Y1", y1) });

        // Each section point must have a zero dot product with the run, so it lies in the plane
        // through the start that is square to the run.
        var (runX, runY) = (x1 - 100, y1 - 200);
        foreach (var p in solid.Sections[0])
        {
            Assert.Equal(0, (p.X - 100) * runX + (p.Y - 200) * runY, 6);
        }
        // The profile's +x end of the bottom edge stands to the right of the run.
        var right = solid.Sections[0][5];
        // For the default run (6000, 0), this reduces to 6000 * (right.Y - 200) < 0, so the point
        // lies on the -y side, which is to the right when facing +x.
        Assert.True(runX * (right.Y - 200) - runY * (right.X - 100) < 0);
    }

    [Fact]
    public void SkewStretchesWidthsBySinAKeepingTheWidthAcrossTheRun()
    {
        var square = Draw().Sections[0];
        // Clear the drawing between the two draws, because Draw's Single would throw if two
        // objects were left.
        Drawing.Objects.Clear();
        var skewed = Draw(changes: ("a", 30)).Sections[0];

        // Because sin 30° is 0.5, the bottom edge doubles in length, while its spread in y, the
        // width across the run, stays the same.
        Assert.Equal(2 * Distance(square[4], square[5]), Distance(skewed[4], skewed[5]), 6);
        Assert.Equal(square[5].Y - square[4].Y, skewed[5].Y - skewed[4].Y, 6);
    }

    [Theory]
    [InlineData(6100)]
    [InlineData(-5900)]
    public void TiltLeansTheTopBackTowardTheStartInEitherRunDirection(double x1)
    {
        var top = Draw(changes: new[] { ("X1", x1), ("P", 10.0) }).Sections[0][8];

        // The sign flips with the run's direction, so leaning back toward the start counts as
        // positive whether X1 lies ahead of X0 or behind it.
        var back = (top.X - 100) * -Math.Sign(x1 - 100);
        Assert.Equal(10 * Math.PI / 180, Math.Atan2(back, top.Z - 300), 6);
    }

    [Fact]
    public void ColourThatCannotBeReadThrows() => Assert.ThrowsAny<Exception>(() => Draw("not a colour"));

    static double Distance(Point p, Point q) => Math.Sqrt(Math.Pow(p.X - q.X, 2) + Math.Pow(p.Y - q.Y, 2) + Math.Pow(p.Z - q.Z, 2));
}
