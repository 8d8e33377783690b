using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The iron-repair and washer-repair mini-games of the gameplay scene. Drag points
/// are local to the mini-game's root, which sits on the bottom screen: world = (x, y - 10).
/// </summary>
public class MiniGameTests : GameTest
{
    MainScript main;

    /// <summary>From home to level 2 (no lesson), started; then down to the bottom screen if asked.</summary>
    void Play(bool down, params string[] prefs)
    {
        Boot(prefs.Append("Level1 int 1").ToArray());
        Run("wait 1", "click PlayButton", "wait 2", "click Level2Button", "wait 2", "click StartButton", "wait 1");
        if (down) Run("click DownButton", "wait 0.5");
        main = MainScript.instance;
        Assert.Equal(GameState.Playing, GamePlay.instance.GameStates);
    }

    /// <summary>The mini-game has closed without errors, and play, its state and the top bar are back.</summary>
    void PlayResumedAfter(GameObject miniGame)
    {
        Assert.False(miniGame.activeSelf);
        Assert.Equal(GameState.Playing, GamePlay.instance.GameStates);
        Assert.True(main.topGUIBar.activeSelf);
        Assert.DoesNotContain("[error]", Output);
    }

    static string D(params float[] p) =>
        "drag " + string.Join(" ", p.Select((v, i) => (i % 2 == 1 ? v - 10 : v).ToString(CultureInfo.InvariantCulture)));

    /// <summary>A drag through the given points, then n legs back and forth between (x1, y1) and (x2, y2).</summary>
    static string D(float[] start, float x1, float y1, float x2, float y2, int n) =>
        D(start.Concat(Enumerable.Range(0, n).SelectMany(i => i % 2 == 0 ? new[] { x1, y1 } : new[] { x2, y2 })).ToArray());

    // ---- iron repair (MiniGame1) ----
    static readonly string[] PourAll =
    {
        D(-3.2f, 0.6f, -0.2f, -1.7f), "wait 6.5",  // spone (powder) into the bowl
        D(-5.2f, 0.8f, -0.2f, -1.7f), "wait 6.5",  // vinegar
        D(-4.2f, -1.6f, -0.2f, -1.7f), "wait 8.5", // tooth paste; then the spoon jumps in
    };
    static readonly string Stir = D(new[] { 0.09f, -0.65f }, -0.5f, -0.8f, 0.3f, -0.8f, 22);
    static readonly string Sponge = D(new[] { 5.5f, -2.85f, -0.2f, -1.6f, 3.8f, -1.2f }, 3.3f, -1, 4.3f, -1.4f, 11); // dip, spread
    static readonly string Towel = D(new[] { 5.5f, -3.95f, 3.8f, -1.2f }, 3.3f, -1, 4.3f, -1.4f, 11);

    /// <summary>
    /// Level 1's lesson takes its wash, dry and ironing order to the ironing station, which with
    /// miniGame1Count at 1 opens the repair instead of the ironing.
    /// </summary>
    MiniGame_IronRepairing IronRepairFromTheLesson()
    {
        Boot("washMachineAtPlace0 int 0", "dryingMachineAtPlace0 int 0", "miniGame1Count int 1", "miniGame2Count int 10");
        Run("wait 1", "click PlayButton", "wait 2", "click Level1Button", "wait 2", "click StartButton", "wait 6.6",
            "tap -1.02 -0.03", "wait 2", "tap 2.24 -2.02", "wait 2", "tap 3.31 1.53", "wait 3.5", "tap -2.31 -7.94", "wait 3.5",
            "tap 0.77 -10.78", "wait 11", "tap 0.77 -10.78", "wait 11", "tap 0.01 -8", "wait 11", "tap 0.01 -8", "wait 11",
            "tap -2.17 -12.39", "wait 2");
        main = MainScript.instance;
        return main.MiniGame1.GetComponent<MiniGame_IronRepairing>();
    }

    [Fact]
    public void IronRepairRunsAllStagesThenPlayResumes()
    {
        var g = IronRepairFromTheLesson();
        Transform iron = g.ironRenderer.transform;
        SpriteRenderer paste = iron.Find("PasteOnIron").GetComponent<SpriteRenderer>();
        Assert.True(main.MiniGame1.activeSelf);
        Assert.False(main.ironMiniGame.activeSelf);
        Assert.InRange(PlayerPrefs.GetInt("miniGame1Count"), 30, 39);
        Assert.InRange(PlayerPrefs.GetInt("miniGame2Count"), 30, 39);
        Assert.Equal(GameState.Pause, GamePlay.instance.GameStates);
        Assert.False(main.topGUIBar.activeSelf);

        Run(PourAll);
        Assert.Empty(g.arrayOfObjectsToPutOnBowl);
        Assert.Equal(1.1f, g.mixtureRenderer.transform.Find("PowderLayer").localScale.x, 2);
        Assert.Equal(1f, g.mainBowl.transform.Find("mixtureLayer").localScale.x, 2);
        Assert.True(g.loadingBarBg.activeSelf);
        Run(Stir, "wait 2");
        Assert.Same(g.arrayOfMixtureFrames[3], g.mixtureRenderer.sprite);
        Assert.False(g.loadingBarBg.activeSelf);
        Run(Sponge, "wait 2.5");
        Assert.Equal(0f, g.mixtureRenderer.color.a, 2);
        Assert.False(iron.Find("Rust").gameObject.activeSelf);
        Assert.True(paste.color.a >= 1);
        Run(Towel, "wait 1.5");
        Assert.True(paste.color.a <= 0);
        PlayResumedAfter(main.MiniGame1);
    }

    [Fact]
    public void StagesWaitForTheOneBefore()
    {
        Play(true);
        main.MiniGame1.SetActive(true); // opened directly: the way the game opens it is shown in the test above
        Run("wait 0.5");
        var g = main.MiniGame1.GetComponent<MiniGame_IronRepairing>();
        SpriteRenderer paste = g.ironRenderer.transform.Find("PasteOnIron").GetComponent<SpriteRenderer>();
        string spoon = D(5.6f, 2.2f, -0.2f, -1.7f, 0, -0.8f, 0.3f, -0.8f), sponge = D(6.6f, -2.85f, -0.2f, -1.6f, 3.8f, -1.2f, 3.3f, -1);
        string towel = D(6.6f, -3.95f, 3.8f, -1.2f, 3.3f, -1, 4.3f, -1.4f);
        // Before the ingredients are in, spoon, sponge and towel do nothing.
        Run(spoon, sponge, towel, "wait 1");
        Assert.Equal(0f, g.loadingBarFill.fillAmount);
        Assert.False(g.mixtureRenderer.gameObject.activeSelf);
        Assert.Equal(0f, paste.color.a);
        Assert.True(main.MiniGame1.activeSelf);
        // Ingredients in, in any order (here the tooth paste first): sponge and towel still wait for the stirring.
        Run(PourAll[4], PourAll[5], PourAll[0], PourAll[1], PourAll[2], PourAll[3]);
        Assert.Empty(g.arrayOfObjectsToPutOnBowl);
        Assert.Equal(1.1f, g.mixtureRenderer.transform.Find("PowderLayer").localScale.x, 2);
        Run(D(5.5f, -2.85f, -0.2f, -1.6f, 3.8f, -1.2f, 3.3f, -1), D(5.5f, -3.95f, 3.8f, -1.2f, 3.3f, -1));
        Assert.Equal(0f, paste.color.a);
        Assert.Equal(0f, g.loadingBarFill.fillAmount);
        Assert.True(main.MiniGame1.activeSelf);

        // Washer repair: the door does not come off while its screws are in.
        var w = main.MiniGame2.GetComponent<MiniGame_WashingMachineRepair>();
        main.MiniGame1.SetActive(false);
        main.MiniGame2.SetActive(true);
        Run("tap 1.35 -10.1", "wait 1.5");
        Assert.True(Vector3.Distance(new Vector3(1.35f, -10.1f, -5), w.doorUpperLayer.transform.position) < 0.01f);
    }

    // ---- washer repair (MiniGame2) ----
    static readonly float[][] Screws = { new[] { 0.25f, 1f }, new[] { 2.45f, 1f }, new[] { 0.25f, -1.2f }, new[] { 2.45f, -1.2f } };
    const float RestX = 3.87f, RestY = -3.05f, BackX = 1.41f, BackY = -3.15f; // the driver's two waiting places

    /// <summary>
    /// The driver from (px, py) round the door to screw s (the last leg is long enough that it meets
    /// the screw at its centre), or from the screw if it is on it already; then 12 legs round it.
    /// </summary>
    static string Turn(float px, float py, float[] s, bool ccw)
    {
        float side = s[0] < 1.35f ? s[0] - 2 : s[0] + 2;
        var p = new List<float> { px, py };
        if (px != s[0]) p.AddRange(new[] { side, -4, side, s[1], s[0], s[1] });
        p.AddRange(new[] { s[0] + 0.5f, s[1] });
        for (int k = 1; k <= 12; k++)
        {
            double a = (ccw ? 1 : -1) * k * Math.PI / 4;
            p.AddRange(new[] { s[0] + 0.5f * (float)Math.Cos(a), s[1] + 0.5f * (float)Math.Sin(a) });
        }
        return D(p.ToArray());
    }

    /// <summary>Unscrews screws from..3, then every stage up to the loose screws in their sockets.</summary>
    void UpToScrewingIn(MiniGame_WashingMachineRepair w, int from)
    {
        for (int i = from; i < 4; i++) Run(Turn(RestX, RestY, Screws[i], true), "wait 1.2");
        Assert.Empty(w.arrayOfScrewsToOpen);
        Run("tap 1.35 -10.1", "tap 1.352 -10.105", "wait 2.2", // door off, broken glass out
            D(-1.83f, -3.4f, 1.352f, -0.105f), "wait 7",        // glue
            D(-1.53f, -3.6f, 1.352f, -0.105f), "wait 2.2",      // clean glass
            D(-3.412f, -0.1f, 1.35f, -0.1f), "wait 3");         // door on; the loose screws come
        Assert.Equal(Color.white, w.glueLayer.color);
        Assert.True(Vector3.Distance(new Vector3(1.352f, -10.105f, -5), w.CleaningGlassLayer.transform.position) < 0.01f);
        // Top sockets first, so the way down to the lower ones passes only filled sockets.
        for (int i = 0; i < 4; i++) Run(D(-5.5f, 2.7f - 0.8f * i, Screws[i][0], 3.2f, Screws[i][0], Screws[i][1]));
        Assert.Empty(w.arrayOfScrewsToPut);
        Assert.Equal(4, w.arrayOfScrewsToOpen.Count);
        Run("wait 1.2");
    }

    [Fact]
    public void WasherRepairRunsAllStagesThenPlayResumes()
    {
        Play(false, "washMachineAtPlace0 int 0", "miniGame2Count int 1");
        // A bucket from a desk down to the washer: the wash that brings miniGame2Count to 0.
        Run("wait 7", "tap -1.02 -0.03", "tap 1.2 -0.03", "tap 2.24 -2.02", "wait 9", "click DownButton",
            "tap -2.31 -7.94", "tap 0.77 -10.78", "wait 5");
        Assert.True(main.MiniGame2.activeSelf);
        Assert.Equal(GameState.Pause, GamePlay.instance.GameStates);
        Assert.False(main.topGUIBar.activeSelf);
        var w = main.MiniGame2.GetComponent<MiniGame_WashingMachineRepair>();
        UpToScrewingIn(w, 0);
        Run(Turn(BackX, BackY, Screws[0], false), "wait 1.2");
        for (int i = 1; i < 4; i++) Run(Turn(RestX, RestY, Screws[i], false), "wait 1.2");
        Assert.True(Vector3.Distance(new Vector3(1.35f, -10.1f, -5), w.doorUpperLayer.transform.position) < 0.01f);
        Assert.All(w.doorUpperLayer.GetComponentsInChildren<SpriteRenderer>(), s => Assert.True(s.enabled));
        PlayResumedAfter(main.MiniGame2);
    }

    [Fact]
    public void ScrewsTurnOnlyTheirWay()
    {
        Play(true);
        main.MiniGame2.SetActive(true); // opened directly: the wash route is shown in the test above
        var w = main.MiniGame2.GetComponent<MiniGame_WashingMachineRepair>();
        SpriteRenderer first = w.arrayOfScrewsToOpen[0];
        // Unscrewing counts counter-clockwise turns only.
        Run("wait 0.5", Turn(RestX, RestY, Screws[0], false));
        Assert.Contains(first, w.arrayOfScrewsToOpen);
        Assert.True(w.loadingBarFill.fillAmount < 0.05f);
        Run(Turn(Screws[0][0], Screws[0][1], Screws[0], true), "wait 1.2");
        Assert.DoesNotContain(first, w.arrayOfScrewsToOpen);
        Assert.False(first.enabled);
        // Screwing in counts clockwise turns only.
        UpToScrewingIn(w, 1);
        Run(Turn(BackX, BackY, Screws[0], true));
        Assert.Equal(4, w.arrayOfScrewsToOpen.Count);
        Assert.True(w.loadingBarFill.fillAmount < 0.05f);
        Run(Turn(Screws[0][0], Screws[0][1], Screws[0], false), "wait 1.2");
        Assert.DoesNotContain(first, w.arrayOfScrewsToOpen);
        Assert.Equal(3, w.arrayOfScrewsToOpen.Count);
    }
}
