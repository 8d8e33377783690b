using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The gameplay scene's three mini-games, built inactive: iron repair (MainScript.MiniGame1),
/// washer repair (MiniGame2) and ironing (ironMiniGame). All open while the camera is on the
/// bottom screen (0, -10). The two repair games re-centre their root on the camera in OnEnable and
/// keep its z (-5); the ironing game is placed there. Every child keeps local z 0, so sprite bounds
/// (zero depth) lie at the root's z, the z the scripts give touch points. Positions below are local
/// to the root, i.e. world = (x, y - 10) while the camera is at the bottom.
///
/// Iron repair: ingredients at spone (-3.2, 0.6), VinegarBottle (-5.2, 0.8), ToothPaste (-4.2, -1.6)
/// go into the Bowl (-0.2, -1.7; 2.6 x 1.4); the Spoon then jumps to (0.09, -0.65) and stirs while
/// held (clamped so its Tip stays in the Mixture); Sponge (6.6, -2.85) and Towel (6.6, -3.95) come
/// forward to x 5.5; the Iron is at (3.8, -1.2; 2.4 x 1.4).
/// Washer repair: ScrewDriver (3.87, -3.05; rests there and at (1.41, -3.15) later), screws on the
/// Door (1.35, -0.1; 3 x 3) at (0.25, 1), (2.45, 1), (0.25, -1.2), (2.45, -1.2); BrokenGlass and
/// GlueLayer (1.352, -0.105); Glue comes to (-1.83, -3.4), CleanGlass to (-1.53, -3.6), the door back
/// to (-3.41, -0.1), the loose screws to (-5.5, 2.7 / 1.9 / 1.1 / 0.3).
/// Ironing: the saved iron at (4.5, -2.5; 1.2 x 0.8), five creases on the Cloth at (-1.5, 1),
/// (0, 1), (1.5, 1), (-0.8, -0.4), (0.8, -0.4).
/// </summary>
public static class MiniGamesBuilder
{
    const float RootZ = -5;

    public static void Build(MainScript main, InstructorScript bottomInstructor)
    {
        main.MiniGame1 = IronRepair(bottomInstructor).gameObject;
        main.MiniGame2 = WasherRepair(bottomInstructor).gameObject;
        main.ironMiniGame = Ironing(bottomInstructor).gameObject;
    }

    static T Root<T>(string name) where T : Component => Add<T>(Inactive(Obj(name, null, 0, -10, RootZ)));

    static SpriteRenderer Layer(string name, Transform parent, float x, float y, float w, float h, int order, float scale = 1)
    {
        SpriteRenderer r = Spr(name, parent, x, y, w, h);
        r.sortingOrder = order;
        r.transform.localScale = Vector3.one * scale;
        return r;
    }

    static Image Bar(Transform parent, out GameObject bg)
    {
        bg = Inactive(Img("LoadingBar", parent).gameObject);
        bg.transform.localPosition = new Vector3(0, 4, 0);
        Image fill = Img("Fill", bg.transform);
        fill.fillAmount = 0;
        return fill;
    }

    static GameObject Indicator(Transform parent) => Inactive(Layer("Indicator", parent, 0, 0, 0.5f, 0.8f, 50).gameObject);

    static MiniGame_IronRepairing IronRepair(InstructorScript instructor)
    {
        var g = Root<MiniGame_IronRepairing>("MiniGame_IronRepairing");
        Transform r = g.transform;
        g.myEventInstructor = instructor;
        Layer("Background", r, 0, 0, 15, 10, -10);

        SpriteRenderer bowl = Layer("Bowl", r, -0.2f, -1.7f, 2.6f, 1.4f, 1);
        g.mainBowl = bowl.gameObject;
        Layer("PowderLayer", bowl.transform, 0, 0.2f, 1.8f, 0.4f, 2, 0);
        Layer("mixtureLayer", bowl.transform, 0, 0.1f, 2, 0.5f, 2, 0);
        Layer("ToothPasteLayer", bowl.transform, 0, 0.3f, 1.2f, 0.3f, 3, 0);
        g.arrayOfMixtureFrames = new[] { Blank("mixture0", 2, 0.6f), Blank("mixture1", 2, 0.6f), Blank("mixture2", 2, 0.6f), Blank("mixture3", 2, 0.6f) };
        g.mixtureRenderer = Layer("Mixture", bowl.transform, 0, 0.1f, 2, 0.6f, 4);
        g.mixtureRenderer.sprite = g.arrayOfMixtureFrames[0];
        Layer("Bubbles", g.mixtureRenderer.transform, 0, 0.1f, 1.5f, 0.3f, 5);
        Inactive(g.mixtureRenderer.gameObject);
        Layer("Front", bowl.transform, 0, -0.4f, 2.6f, 0.6f, 10);

        // Ingredients. The spone has a parent of its own: that parent slides away after pouring.
        Transform sponeHolder = Obj("SponeHolder", r, -3.2f, 0.6f).transform;
        SpriteRenderer spone = Layer("spone", sponeHolder, 0, 0, 0.8f, 1, 20);
        Add<ParticleSystem>(Obj("ParticlePS", spone.transform, 0, 0.5f));
        Layer("powder", spone.transform, 0, 0.3f, 0.6f, 0.3f, 21);

        g.arrayOfVinegerFrames = new[] { Blank("vinegar", 0.6f, 1.4f), Blank("vinegarPouring", 0.6f, 1.4f) };
        SpriteRenderer vinegar = Layer("VinegarBottle", r, -5.2f, 0.8f, 0.6f, 1.4f, 20);
        vinegar.sprite = g.arrayOfVinegerFrames[0];
        Add<ParticleSystem>(Obj("ParticlePS", vinegar.transform, 0, 0.7f));

        SpriteRenderer paste = Layer("ToothPaste", r, -4.2f, -1.6f, 0.5f, 1.2f, 20);
        Add<ParticleSystem>(Obj("ParticlePS", paste.transform, 0, -0.6f));
        Layer("cap", paste.transform, 0.034f, 0.657f, 0.3f, 0.3f, 21);
        g.arrayOfObjectsToPutOnBowl = new List<GameObject> { spone.gameObject, vinegar.gameObject, paste.gameObject };

        // The spoon leaves its holder for the root when the ingredients are in.
        Transform spoonHolder = Obj("SpoonHolder", r, 5.6f, 2.2f).transform;
        SpriteRenderer spoon = Layer("Spoon", spoonHolder, 0, 0, 0.3f, 2, 20);
        Obj("Tip", spoon.transform, 0, -0.9f);
        g.spoonObject = spoon.gameObject;

        g.ironRenderer = Layer("Iron", r, 3.8f, -1.2f, 2.4f, 1.4f, 1);
        Layer("Rust", g.ironRenderer.transform, 0, 0, 1.6f, 0.8f, 2);
        Layer("PasteOnIron", g.ironRenderer.transform, 0, 0, 1.8f, 1, 3).color = new Color(1, 1, 1, 0);

        // Sponge and towel wait on a shelf and come forward (local x -0.5) in their turn.
        Transform shelf = Obj("Shelf", r, 6, -3.4f).transform;
        g.spongObject = Layer("Sponge", shelf, 0.6f, 0.55f, 0.9f, 0.6f, 20).gameObject;
        g.towelObject = Layer("Towel", shelf, 0.6f, -0.55f, 0.9f, 0.6f, 20).gameObject;

        g.loadingBarFill = Bar(r, out g.loadingBarBg);
        g.indicator = Indicator(r);
        return g;
    }

    static MiniGame_WashingMachineRepair WasherRepair(InstructorScript instructor)
    {
        var g = Root<MiniGame_WashingMachineRepair>("MiniGame_WashingMachineRepair");
        Transform r = g.transform;
        g.myEventInstructor = instructor;
        Layer("Background", r, 0, 0, 15, 10, -10);
        Layer("WasherFront", r, 1.35f, -0.1f, 6, 6, -5);

        g.glueLayer = Layer("GlueLayer", r, 1.352f, -0.105f, 2.6f, 2.6f, 1);
        g.glueLayer.color = new Color(1, 1, 1, 0);
        g.brokenMirrorLayer = Layer("BrokenGlass", r, 1.352f, -0.105f, 2.2f, 2.2f, 2);

        // The door goes back to local (0.012, 0) in its holder; its screws go with it.
        Transform doorHolder = Obj("DoorHolder", r, 1.338f, -0.1f).transform;
        g.doorUpperLayer = Layer("Door", doorHolder, 0.012f, 0, 3, 3, 5);
        float[,] screws = { { -1.1f, 1.1f }, { 1.1f, 1.1f }, { -1.1f, -1.1f }, { 1.1f, -1.1f } };
        for (int i = 0; i < 4; i++)
            g.arrayOfScrewsToOpen.Add(Layer("Screw" + (i + 1), g.doorUpperLayer.transform, screws[i, 0], screws[i, 1], 0.3f, 0.3f, 6));

        // Off screen on the left until their turn: each slides to a local x the script gives.
        g.CleaningGlassLayer = Layer("CleanGlass", r, -9.5f, -3.6f, 2.2f, 2.2f, 3).gameObject;
        SpriteRenderer glue = Layer("Glue", r, -9.5f, -3.4f, 0.6f, 1.2f, 20);
        Inactive(Layer("GlueDrop", glue.transform, 0, -0.7f, 0.2f, 0.3f, 21).gameObject);
        Add<Animator>(glue.gameObject).enabled = false;
        g.glueObject = glue.gameObject;
        for (int i = 0; i < 4; i++)
            g.arrayOfScrewsToPut.Add(Layer("LooseScrew" + (i + 1), r, -9.17f, 2.7f - 0.8f * i, 0.3f, 0.3f, 20));

        // The driver rests at local (0.37, -0.25) of its holder after each screw, and comes back
        // to (-2.09, -0.35) for screwing in.
        Transform driverHolder = Obj("DriverHolder", r, 3.5f, -2.8f).transform;
        g.arrayOfScrewDriverFrames = new[] { Blank("screwDriver", 1, 1), Blank("screwDriverTurning", 1, 1) };
        SpriteRenderer driver = Layer("ScrewDriver", driverHolder, 0.37f, -0.25f, 1, 1, 20);
        driver.sprite = g.arrayOfScrewDriverFrames[0];
        Inactive(Layer("TurningEffect", driver.transform, 0, 0, 1.2f, 1.2f, 21).gameObject);
        g.screwDriver = driver.gameObject;

        g.loadingBarFill = Bar(r, out g.loadingBarBg);
        g.indicator = Indicator(r);
        return g;
    }

    static IronMiniGame Ironing(InstructorScript instructor)
    {
        var g = Root<IronMiniGame>("IronMiniGame");
        Transform r = g.transform;
        g.myEventInstructor = instructor;
        Layer("Cloth", r, 0, 0.3f, 5, 3.5f, 1);
        float[,] creases = { { -1.5f, 1 }, { 0, 1 }, { 1.5f, 1 }, { -0.8f, -0.4f }, { 0.8f, -0.4f } };
        g.arrayOfTotalCreases = new SpriteRenderer[5];
        for (int i = 0; i < 5; i++) g.arrayOfTotalCreases[i] = Layer("Crease" + (i + 1), r, creases[i, 0], creases[i, 1], 1, 0.3f, 2);

        // One iron per model the store sells (PlayerPrefs IronObject); Start shows the saved one.
        Transform irons = Obj("Irons", r, 4.5f, -2.5f).transform;
        g.arrayOfIrons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            SpriteRenderer iron = Layer("Iron" + i, irons, 0, 0, 1.2f, 0.8f, 20);
            Add<ParticleSystem>(Obj("Smoke", iron.transform, 0, 0.5f));
            Add<BoxCollider2D>(iron.gameObject).size = new Vector2(1.2f, 0.8f);
            g.arrayOfIrons[i] = Inactive(iron.gameObject);
        }
        g.arrayOfIronPower = new[] { 0.05f, 0.075f, 0.1f };

        g.loadingBarFill = Bar(r, out g.loadingBarBg);
        g.ironSound = Sound(Obj("IronSound", r), "ironing");
        g.ironSound.loop = true;
        return g;
    }
}
