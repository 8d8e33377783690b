/*
 * Plays the level-1 lesson through its dialogs, reading the current step as the index of the one
 * active dialog, and checks that the order reaches the customer and the level is won. A second
 * test checks that taps away from the current step's station are ignored.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The level-1 lesson, each step taking only its own tap.</summary>
public class LessonTests : GameTest
{
    /// <summary>The lesson step whose dialog is shown.</summary>
    static int Step() => Array.FindIndex(UnityEngine.Object.FindObjectOfType<TutorialScript>().arrayOfDialog, d => d.activeSelf);

    /// <summary>
    /// A drag that starts at (4.5, -12.5), crosses y -9 from x -1.5 to 1.5 and comes back along y
    /// -10.4, listing each point three times.
    /// </summary>
    const string IronOverCreases = "drag 4.5 -12.5 -1.5 -9 -1.5 -9 -1.5 -9 0 -9 0 -9 0 -9 1.5 -9 1.5 -9 1.5 -9 0.8 -10.4 0.8 -10.4 0.8 -10.4 -0.8 -10.4 -0.8 -10.4 -0.8 -10.4";

    [Fact]
    public void TheLessonGuidesTheFirstOrderToTheCustomer()
    {
        Boot(Seeded);
        StartLevel(1, 1, 30, 300);
        Run("wait 6");
        Assert.Equal(0, Step());
        (string tap, string wait)[] steps =
        {
            ("tap -1.02 -0.03", "wait 2"), ("tap 2.24 -2.02", "wait 2"), ("tap 3.31 1.53", "wait 3.5"), ("tap -2.31 -7.94", "wait 3.5"),
            ("tap 0.77 -10.78", "wait 11"), ("tap 0.77 -10.78", "wait 11"), ("tap 0.01 -8", "wait 11"), ("tap 0.01 -8", "wait 11"),
            ("tap -2.17 -12.39", "wait 2"),
        };
        for (int i = 0; i < steps.Length; i++)
        {
            Run(steps[i].tap, steps[i].wait);
            // The ninth tap, at the ironing station, opens the iron mini-game, and the lesson
            // stays on dialog 8 until that game is finished.
            Assert.Equal(i + 1 == 9 ? 8 : i + 1, Step());
        }
        Assert.True(IronMiniGame.isMiniGameOn);
        Run(IronOverCreases, "wait 1");
        Assert.False(IronMiniGame.isMiniGameOn);
        // Finished mid-drag, the iron is let go: back at its own sorting order for the next run.
        Assert.Equal(20, MainScript.instance.ironMiniGame.GetComponent<IronMiniGame>().arrayOfIrons[0].GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(9, Step());
        // The packing tap and the next tap move the lesson on two steps, to 11, and bring the
        // camera back up to y 0.
        Run("tap -4 -10.95", "wait 2.5", "tap 3.45 -8.47", "wait 4");
        Assert.Equal(11, Step());
        Assert.Equal(0f, Camera.main.transform.position.y);
        Run("tap -1.83 -2.81", "wait 2");
        Assert.Equal(12, Step());
        Run("tap -2.75 -1.05", "wait 6");
        Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialScript>());
        // The customer count reads served / total.
        Assert.Equal("1 / 1", MainScript.instance.customerCountText.text);
        Assert.NotNull(Find("WinningPage"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
    }

    [Fact]
    public void AStepIgnoresTapsOffItsOwnStation()
    {
        Boot(Seeded);
        StartLevel(1, 1, 30, 300);
        // Neither the belt (2.24, -2.02) nor (1.2, -0.03) is the desk bucket, so the lesson stays
        // at step 0 and the worker takes nothing.
        Run("wait 6", "tap 2.24 -2.02", "tap 1.2 -0.03", "wait 1");
        Assert.Equal(0, Step());
        Assert.False(MainScript.instance.currentPlayer.GetComponent<LaundryGirlController>().hasBox);
        ShadeOver(-1.02f, -0.03f); // the tap's ray passes colliders off the lesson's layer
        // At step 1 only the belt counts, so the other two taps queue no route and leave the
        // camera at y 0.
        Run("tap -1.02 -0.03", "wait 2", "tap -1.83 -2.81", "tap 3.31 1.53", "wait 1");
        Assert.Equal(1, Step());
        Assert.Equal(0f, Camera.main.transform.position.y);
        Assert.Empty(Find<InstructorScript>("Worker_Top Instructor").arrayOfPathsToGo);
    }
}
