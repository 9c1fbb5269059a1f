/*
 * The tests run the editor tools through a Play harness whose "wait" commands advance time: they
 * set inspector flags on DevController and IconResizer, then check the data folder, PlayerPrefs,
 * the log and spawned objects. Spline solvers and Functions helpers are called directly. Screen is
 * shared state, so the landscape size is put back in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor tools, as the inspector sets their flags, and the helpers, called directly.
/// </summary>
public class ToolTests {

    [Fact]
    public void DevControllerWipesSavesMarksAdFreeAndShowsClicks() {
        var play = new Play(platform: RuntimePlatform.IPhonePlayer);
        // A subfolder is created so the wipe is shown to remove folders as well as files.
        Directory.CreateDirectory(Path.Combine(play.data, "icons"));
        var dev = DevController.instance;
        dev.deleteSaved = true;
        play.Do("wait 0.02");
        Assert.Empty(Directory.EnumerateFileSystemEntries(play.data));
        Assert.False(PlayerPrefs.HasKey("Tutorial"));
        Assert.Contains("[social] achievements reset", play.Log);

        dev.adFree = true;
        play.Do("wait 0.02");
        Assert.True(Core.instance.isBannerFree && Core.instance.isInterstitialFree);

        dev.enableClickEffect = true;
        Input.mouseDown = true;
        Input.mousePosition = new Vector3(1080, 1920);
        play.Do("wait 0.02");
        var click = GameObject.Find("New Game Object");
        var renderer = click.GetComponent<SpriteRenderer>();
        Assert.Same(dev.knob, renderer.sprite);
        // The click is at the top-right corner of the 1080x1920 screen, and 2.8125 = 5 × 1080/1920
        // keeps that aspect.
        Assert.Equal(new Vector3(2.8125f, 5), click.transform.position);
        play.Do("wait 0.25");
        // After 0.27 s in total the effect is partly faded; after 0.57 s it has been destroyed.
        Assert.InRange(renderer.color.a, 0.4f, 0.6f);
        play.Do("wait 0.3");
        Assert.Null(GameObject.Find("New Game Object"));
    }

    [Fact]
    public void IconResizerWritesEveryIconSizeScaledBilinearly() {
        var play = new Play();
        var resizer = GameObject.Find("IconResizer").GetComponent<IconResizer>();
        for (int x = 0; x < 4; x++) {
            for (int y = 0; y < 4; y++) {
                // The left two columns are red and the right two are blue, so a bilinear resize
                // must blend them at the seam.
                resizer.icon.SetPixel(x, y, x < 2 ? Color.red : new Color(0, 0, 1));
            }
        }
        resizer.process = true;
        play.Do("wait 0.02");

        Assert.All(resizer.sizes, size => Assert.Equal(size, Png.Open(File.ReadAllBytes(Path.Combine(play.data, size + ".png"))).Width));
        var png = Png.Open(File.ReadAllBytes(Path.Combine(play.data, "16.png")));
        Assert.Equal((255, 0), (png.GetPixel(0, 8).R, png.GetPixel(0, 8).B));
        Assert.Equal((0, 255), (png.GetPixel(15, 8).R, png.GetPixel(15, 8).B));
        // The 16-pixel output keeps pure colours at its edges and mixes them evenly to 128/128 in
        // the middle.
        Assert.Equal((128, 128), (png.GetPixel(8, 8).R, png.GetPixel(8, 8).B));
    }

    /// <summary>
    /// This subclass exposes the protected length routine on the first three nodes.
    /// </summary>
    class Quadratic : GoSplineQuadraticBezierSolver {
        public Quadratic(params Vector3[] nodes) : base(nodes.ToList()) {
        }

        public float Length() => quadBezierLength(_nodes[0], _nodes[1], _nodes[2]);
    }

    [Fact]
    public void SplineSolversFollowTheirNodesAndDrawTheirControlLines() {
        var open = new GoSplineCatmullRomSolver(new List<Vector3> { new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 1), new Vector3(3, 0), new Vector3(4, 0) });
        // The first and last nodes only shape the ends, so t from 0 to 1 runs from (1,0) to (3,0),
        // with (2,1) at the midpoint.
        Assert.Equal(new Vector3(1, 0), open.getPoint(0));
        Assert.Equal(new Vector3(2, 1), open.getPoint(0.5f));
        Assert.Equal(new Vector3(3, 0), open.getPoint(1));

        var closed = new GoSplineCatmullRomSolver(new List<Vector3> { new Vector3(9, 9), new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1), new Vector3(9, 9) });
        closed.closePath();
        // The expected points show the loop runs (0,0), (1,0), (1,1) and back; with three
        // segments, t = 2/3 lands on (1,1).
        Assert.Equal(new Vector3(0, 0), closed.getPoint(0));
        Assert.Equal(new Vector3(1, 1), closed.getPoint(2 / 3f));
        Assert.Equal(new Vector3(0, 0), closed.getPoint(1));

        var cubic = new GoSplineCubicBezierSolver(new List<Vector3> { new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 1), new Vector3(1, 0) });
        // At t = 0.5 the weights are 1,3,3,1 over 8, giving x = (3+1)/8 = 0.5 and y = (3+3)/8 =
        // 0.75.
        Assert.Equal(new Vector3(0.5f, 0.75f), cubic.getPoint(0.5f));

        var curve = new Quadratic(new Vector3(0, 0), new Vector3(1, 2), new Vector3(2, 0));
        // At t = 0.5: 0.5·(1,2) + 0.25·(2,0) = (1,1).
        Assert.Equal(new Vector3(1, 1), curve.getPoint(0.5f));
        var polyline = Enumerable.Range(0, 1000).Sum(i => Vector3.Distance(curve.getPoint(i / 1000f), curve.getPoint((i + 1) / 1000f)));
        Assert.Equal(polyline, curve.Length(), 3);
        // Collinear nodes give exactly the straight distance of 2.
        Assert.Equal(2, new Quadratic(new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 0)).Length());

        var log = new StringWriter();
        System.Console.SetOut(log);
        cubic.drawGizmos();
        // The control lines run from each end node to its handle in red, and the gizmo colour goes
        // back to white afterwards.
        Assert.Contains("[gizmo] (0.0, 0.0, 0.0) - (0.0, 1.0, 0.0) RGBA(1.000, 0.000, 0.000, 1.000)", log.ToString());
        Assert.Contains("[gizmo] (1.0, 1.0, 0.0) - (1.0, 0.0, 0.0) RGBA(1.000, 0.000, 0.000, 1.000)", log.ToString());
        Assert.Equal(Color.white, Gizmos.color);
    }

    [Fact]
    public void FunctionsShuffleKeepsEveryItemAndFitsToTheScreen() {
        var items = Enumerable.Range(0, 50).ToList();
        items.Shuffle();
        // An unchanged order out of 50! orderings is too unlikely to make this test flaky.
        Assert.NotEqual(Enumerable.Range(0, 50), items);
        Assert.Equal(Enumerable.Range(0, 50), items.OrderBy(i => i));

        new Play();
        Screen.width = 1920;
        Screen.height = 1080;
        try {
            var quad = new GameObject("Quad");
            quad.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(2, 1));
            var scale = Functions.GetFitToScreenScale(quad);
            // Each axis is scaled separately: 8.89 ≈ 10·(1920/1080)/2 and 10 = 10/1 for the 2×1
            // bounds.
            Assert.Equal(8.89f, scale.x, 2);
            Assert.Equal(10f, scale.y, 2);
        } finally {
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }
}
