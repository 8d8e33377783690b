/*
 * Builds the whole gameplay scene in code: GUI pages wired to MainScript handlers, decorations
 * with three texture choices each, stations, two machines, belts linking the two screens, floor
 * tiles, two workers with instructors, customers, the mini-games and the tutorial. Build relies on
 * its order. Station records each footprint, FloorTiles skips tiles inside those footprints and
 * fills the tile list, and only then can NearestTile give each station its standing point. Later
 * steps reuse earlier objects: the tutorial takes both instructors, the up, down and pause
 * buttons, and most stations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 2, gameplay. The top screen (camera at y 0) holds the order desks, Belt_1, Belt_2, the
/// final placing point and delivery boxes; the bottom screen (y -10) Belt_3, washer, dryer,
/// ironing and the packing machine. Stations stand where the lesson points its circle; floor tiles
/// (TurnToWall, tag GridBox, 0.5 apart) cover each screen's floor, and each station's standing
/// point is one of them.
/// </summary>
public static class GameplaySceneBuilder
{
    /// <summary>The layer of the stations and floor tiles, the only colliders the taps' rays hit.</summary>
    const int ElementLayer = 8;
    /// <summary>
    /// Spacing of the floor tiles, the size of each tile's collider and the pathfinder's gridStep,
    /// so tiles and walking share one grid.
    /// </summary>
    const float Grid = 0.5f;

    /// <summary>
    /// World-space squares of the stations, 0.8 wide, added by Station and read by FloorTiles. The
    /// list is static, so Build clears it first.
    /// </summary>
    static readonly List<Rect> stationFootprints = new List<Rect>();
    /// <summary>
    /// Every tile FloorTiles creates, in creation order; NearestTile searches this list.
    /// </summary>
    static readonly List<TurnToWall> tiles = new List<TurnToWall>();

    public static void Build()
    {
        // Without clearing, a second Build would keep the previous run's footprints, which would
        // remove tiles, and its tiles, which could be chosen as standing points.
        stationFootprints.Clear();
        tiles.Clear();
        Camera camera = MainCamera();
        Transform world = Obj("World").transform;
        Transform canvas = Obj("Canvas").transform;

        Add<ScreenFader>(Obj("ScreenFader")).FadingTexture = new Texture2D(4, 4) { name = "black" };
        var sound = Add<SoundManager>(Obj("SoundManager"));
        Sound(sound.gameObject);
        sound.popUpSound = Clip("popUp");
        sound.buttonClick = Clip("buttonClick");
        sound.arrayOfCheerUps = new[] { Clip("cheer1"), Clip("cheer2"), Clip("cheer3") };
        Add<GamePlay>(Obj("GamePlay"));
        var main = Add<MainScript>(Obj("MainScript"));

        // GUI
        main.blackTexture = Img("BlackTexture", canvas);
        // Alpha 0, so the black overlay starts invisible until a script raises it.
        main.blackTexture.color = new Color(0, 0, 0, 0);
        main.StartingPage = Inactive(Obj("StartingPage", canvas));
        foreach (string n in new[] { "LevelText", "CustomerText", "TimeText", "TargetScoreText" }) Txt(n, main.StartingPage.transform);
        Btn("StartButton", main.StartingPage.transform, main.StartTheGame);
        main.WinningPage = Inactive(Obj("WinningPage", canvas));
        foreach (string n in new[] { "LevelText", "CustomerText", "EarnedScoreText", "TotalCoinsText" }) Txt(n, main.WinningPage.transform);
        main.LosingPage = Inactive(Obj("LosingPage", canvas));
        main.pausePage = Inactive(Obj("PausePage", canvas));
        // The winning, losing and pause pages each get the same three navigation buttons, wired to
        // the same MainScript handlers.
        foreach (GameObject page in new[] { main.WinningPage, main.LosingPage, main.pausePage })
        {
            Btn("HomeButton", page.transform, main.HomeButton);
            Btn("ReplayButton", page.transform, main.ReplayThisLevel);
            Btn("LevelsButton", page.transform, main.GoToSelectionSceneButton);
        }
        Add<Slider>(Obj("MusicSlider", main.pausePage.transform)).onValueChanged.AddListener(main.OnMusicValueChange);
        Add<Slider>(Obj("SoundSlider", main.pausePage.transform)).onValueChanged.AddListener(main.OnSoundValueChange);
        Btn("ResumeButton", main.pausePage.transform, main.ResumeButton);
        Btn("RateButton", main.pausePage.transform, main.RateUsButton);

        main.topGUIBar = Obj("TopBar", canvas);
        main.customerCountText = Txt("CustomerCount", main.topGUIBar.transform, "0");
        main.coinCountText = Txt("CoinCount", main.topGUIBar.transform, "0");
        main.pauseButton = Btn("PauseButton", canvas, main.PauseButton).gameObject;
        main.goToDownButton = Btn("DownButton", canvas, main.GoToSecondScreen).gameObject;
        // Only the down button is visible at the start; the up button is created inactive.
        main.goToUpButton = Inactive(Btn("UpButton", canvas, main.GoToFirstScreen).gameObject);

        var timer = Add<SceneTimeManager>(Obj("TimeManager", canvas));
        main.TimeCountText = Txt("TimeText", timer.transform, "0:00");
        timer.alarmAfterPercentage = 25;
        // The alarm source has playOnAwake set but is disabled, so Unity plays it only once a
        // script enables the component.
        timer.soundSource = Sound(Obj("Alarm", timer.transform), "alarm");
        timer.soundSource.playOnAwake = true;
        timer.soundSource.enabled = false;

        var rateUs = Add<RateUsScript>(Obj("RateUs", canvas));
        rateUs.blackTexture = main.blackTexture;
        rateUs.rateUsPopUp = Inactive(Obj("RateUsPopUp", rateUs.transform));
        Btn("RateButton", rateUs.rateUsPopUp.transform, rateUs.rateUsButton);
        Btn("LaterButton", rateUs.rateUsPopUp.transform, rateUs.WillRateUsLaterButton);

        var promo = Add<ShowImage>(Obj("ShowImage", canvas));
        var panel = Obj("PromoPanel", canvas, 1500, 0);
        promo.imageToDisplay = Img("PromoImage", panel.transform).gameObject;
        Btn("CrossButton", panel.transform, promo.crossbutton);
        Btn("InstallButton", panel.transform, promo.addbutton);

        main.CoinsSound = Clip("coins");
        main.wrongSound = Clip("wrong");
        main.coinToPoint = Add<ParticleSystem>(Obj("CoinToPoint", world));
        main.coinRainPS = Add<ParticleSystem>(Obj("CoinRain", world));
        main.moneyRainPS = Add<ParticleSystem>(Obj("MoneyRain", world));

        // Decorations: three choices each, as the store sells.
        Sprite[] Choices(string n) => new[] { Blank(n + "0"), Blank(n + "1"), Blank(n + "2") };
        // Each decoration array holds one object per screen: index 0 on the top screen and index 1
        // ten units lower on the bottom screen.
        main.arrayOfWalls = new[] { Spr("Wall", world, 0, 4, 10, 2, 1), Spr("Wall", world, 0, -6, 10, 2, 1) };
        main.arrayOfWallTextures = Choices("wall");
        main.arrayOfWallSides = new[] { Spr("WallSide", world, -5, 2, 1, 4, 1), Spr("WallSide", world, -5, -8, 1, 4, 1) };
        main.arrayOfWallSideTextures = Choices("wallSide");
        main.arrayOfGrounds = new[] { Spr("Ground", world, 0, -2, 10, 5, 2), Spr("Ground", world, 0, -10.5f, 10, 7, 2) };
        main.arrayOfGroundTextures = Choices("floor");
        main.ironSheetPlace = Spr("IronSheet", world, -2.6f, -12.9f, 1, 0.5f, 1);
        main.arrayOfIronSheetTextures = Choices("ironSheet");
        main.mainServingTablePlace = Spr("MainServingTable", world, 0, 0.2f, 6, 0.6f, 1);
        main.arrayOfMainServingTableTextures = Choices("servingTable");
        main.TableRightPlace = Spr("TableRight", world, 3.5f, -0.5f, 1, 1, 1);
        main.arrayOfTableRightTextures = Choices("tableRight");
        main.IroningTablePlace = Spr("IroningTable", world, -2.17f, -12.6f, 1.5f, 0.6f, 1);
        main.arrayOfIroningTableTextures = Choices("ironingTable");
        main.IronObjectPlace = Spr("IronObject", world, -1.9f, -12.4f, 0.4f, 0.3f, 1);
        main.arrayOfIronTextures = Choices("iron");

        // Stations (z -1, in front of the floor tiles at z 0).
        TowardsItemMover desk0 = Station("DeliveryPoint (0)", "OrderPickingPlace", world, -1.02f, -0.03f);
        // The desk x values, -1.02 and 1.2, match CustomerManager's two destination points, so
        // each queue ends in front of its desk.
        TowardsItemMover desk1 = Station("DeliveryPoint (1)", "OrderPickingPlace", world, 1.2f, -0.03f);
        TowardsItemMover belt1 = Station("Belt_1", "ConveyorBelt", world, 2.24f, -2.02f);
        TowardsItemMover belt2 = Station("Belt_2", "ConveyorBelt", world, -1.83f, -2.81f);
        TowardsItemMover finalPoint = Station("FinalPlacingPoint", "FinalPlacingPoint", world, -2.75f, -1.05f);
        // The two box stations are not stored in variables, but the standing-point loop still
        // finds them through GetComponentsInChildren.
        Station("DeliveryPoint (2)", "PlacingBoxes", world, 3.6f, -3.2f);
        Station("DeliveryPoint (3)", "PlacingBoxes", world, 0.6f, -3.6f);
        TowardsItemMover belt3 = Station("Belt_3", "ConveyorBelt", world, -2.31f, -7.94f);
        TowardsItemMover washer = Station("WashingMachine", "WashingMachine", world, 0.77f, -10.78f);
        TowardsItemMover dryer = Station("DryerMachine", "DryerMachine", world, 0.01f, -8f);
        // The ironing station is a child of this stand at local (0, 0, 0), so its world position
        // and footprint are the stand's (-2.17, -12.39). ToolValueExtractor and the ironing sound
        // go on the stand, not on the station.
        Transform ironingTable = Obj("IroningStand", world, -2.17f, -12.39f, -1).transform;
        TowardsItemMover ironing = Station("Ironing", "Ironing", ironingTable, 0, 0, 0);
        TowardsItemMover packing = Station("PackingMachine", "PackingMachine", world, -4f, -10.95f);

        var ironCoins = Add<ToolValueExtractor>(ironingTable.gameObject);
        ironCoins.arrayOfPerMachineCoins = new[] { 10, 15, 20 };
        ironCoins.objectSound = Sound(ironingTable.gameObject, "ironing");

        // The washer and dryer are built the same way: Machine returns the hidden visuals, bar,
        // sound and particles, and these are handed straight to the controller.
        Machine(washer.gameObject, "washMachineAtPlace0", out GameObject washMachine, out SpriteRenderer wLayer, out SpriteRenderer wCap,
            out GameObject wBarBg, out Image wBar, out AudioSource wSound, out ParticleSystem wPS);
        var wc = Add<WashingMachineController>(washer.gameObject);
        // The PlayerPrefs key is the same string given to Machine, which also names the sound clip
        // ("washMachineAtPlace0Sound").
        wc.machine = washMachine; wc.machineLayerout = wLayer; wc.machineCap = wCap; wc.playerPrefLinkedWith = "washMachineAtPlace0";
        wc.arrayOfMachineTexture = Choices("washer"); wc.arrayOfMachineCapTexture = Choices("washerCap");
        // These two arrays each have three entries, like the three textures from Choices.
        wc.arrayOfPerMachineTime = new[] { 5, 4, 3 }; wc.arrayOfPerMachineCoins = new[] { 10, 15, 20 };
        wc.loadingBarBg = wBarBg; wc.loadingBarFill = wBar; wc.machineSound = wSound; wc.machinePS = wPS;

        Machine(dryer.gameObject, "dryingMachineAtPlace0", out GameObject dryMachine, out SpriteRenderer dLayer, out SpriteRenderer dCap,
            out GameObject dBarBg, out Image dBar, out AudioSource dSound, out ParticleSystem dPS);
        var dc = Add<DryingMachineController>(dryer.gameObject);
        dc.machine = dryMachine; dc.machineLayerout = dLayer; dc.machineCap = dCap; dc.playerPrefLinkedWith = "dryingMachineAtPlace0";
        dc.arrayOfMachineTexture = Choices("dryer"); dc.arrayOfMachineCapTexture = Choices("dryerCap");
        dc.arrayOfPerMachineTime = new[] { 5, 4, 3 }; dc.arrayOfPerMachineCoins = new[] { 10, 15, 20 };
        dc.loadingBarBg = dBarBg; dc.loadingBarFill = dBar; dc.machineSound = dSound; dc.machinePS = dPS;

        // Belts: Belt_1 carries down to Belt_3, the packing machine up to Belt_2.
        BeltMachinizm b1 = Belt(belt1, new Vector3(3.4f, -2.02f, -1), new Vector3(-4.4f, -7.94f, -1), belt3);
        BeltMachinizm b3 = Add<BeltMachinizm>(belt3.gameObject);
        b3.firstConnectedBelt = b1;
        // The packing machine works in the other direction: its belt ends at (-4.4, -10.2) on the
        // bottom screen, and buckets reappear at (-4.4, -2.81) on Belt_2's row of the top screen.
        BeltMachinizm bp = Belt(packing, new Vector3(-4.4f, -10.2f, -1), new Vector3(-4.4f, -2.81f, -1), belt2);
        BeltMachinizm b2 = Add<BeltMachinizm>(belt2.gameObject);
        b2.firstConnectedBelt = bp;
        // Only Belt_1 has a BeltFullError object. It sits 0.8 above the belt and starts inactive.
        b1.BeltFullError = Inactive(Obj("BeltFullError", belt1.transform, 0, 0.8f));

        // Floor tiles, then each station's standing point: the nearest tile below it.
        FloorTiles(world, -4.5f, 4.5f, -4f, -0.5f);
        // The top range gives 19 columns by 8 rows (y -4 to -0.5), and this range 19 by 14 (y
        // -13.5 to -7), before tiles under station footprints are dropped.
        FloorTiles(world, -4.5f, 4.5f, -13.5f, -7f);
        // The probe point is 0.75 below the station centre, i.e. 0.35 below its footprint. For
        // example, the washer at (0.77, -10.78) probes (0.77, -11.53); tile (1.0, -11.5) is 0.232
        // away and (0.5, -11.5) is 0.272 away, so (1.0, -11.5) wins.
        foreach (TowardsItemMover station in world.GetComponentsInChildren<TowardsItemMover>())
            station.myStandingPoint = NearestTile(station.transform.position + new Vector3(0, -0.75f, 0));

        // Workers and their instructors.
        var countCircle = Inactive(Obj("CountCircle", world));
        // One count circle is shared by both instructors.
        Txt("Number", countCircle.transform);
        // The last argument becomes the instructor's camera position (0, y, -10): 0 for the top
        // screen worker and -10 for the bottom one.
        InstructorScript top = Worker("Worker_Top", world, 0.5f, -1.5f, 0, countCircle);
        InstructorScript bottom = Worker("Worker_Bottom", world, 0.5f, -11.5f, -10, countCircle);

        Customers(world, desk0, desk1);
        // The mini-games get only the bottom instructor.
        MiniGamesBuilder.Build(main, bottom);
        // The tutorial is built last because it needs the instructors, MainScript's buttons and
        // the stations created above.
        main.tutorialObject = Tutorial(world, top, bottom, main, desk0, desk1, belt1, belt3, washer, dryer, ironing, packing, belt2, finalPoint);
    }

    /// <summary>
    /// Creates a tagged station on ElementLayer with a 0.8 by 0.8 sprite and box collider and a
    /// BucketPlace child 0.2 above it. Its footprint is then recorded in world coordinates. The
    /// default z of -1 keeps stations in front of the tiles at z 0.
    /// </summary>
    static TowardsItemMover Station(string name, string tag, Transform parent, float x, float y, float z = -1)
    {
        var go = Obj(name, parent, x, y, z);
        go.tag = tag;
        go.layer = ElementLayer;
        Add<SpriteRenderer>(go).sprite = Blank(name, 0.8f, 0.8f);
        Box(go, 0.8f, 0.8f);
        var mover = Add<TowardsItemMover>(go);
        mover.backetPlace = Obj("BucketPlace", go.transform, 0, 0.2f).transform;
        Vector3 p = go.transform.position;
        // The footprint uses the world position, so a station nested under another object, like
        // Ironing, is recorded where it actually stands.
        stationFootprints.Add(new Rect(p.x - 0.4f, p.y - 0.4f, 0.8f, 0.8f));
        return mover;
    }

    /// <summary>
    /// Adds an Animator to the station and turns off its box collider. The visuals go under an
    /// inactive Machine child, with an inactive ClothesLayer that no caller receives. The loading
    /// bar starts inactive with its fill at 0, and the sound clip is named after the pref key plus
    /// "Sound".
    /// </summary>
    static void Machine(GameObject station, string pref, out GameObject machine, out SpriteRenderer layer, out SpriteRenderer cap,
        out GameObject barBg, out Image bar, out AudioSource sound, out ParticleSystem ps)
    {
        Add<Animator>(station);
        station.GetComponent<BoxCollider>().enabled = false;
        machine = Inactive(Obj("Machine", station.transform));
        Inactive(Spr("ClothesLayer", machine.transform, 0, 0, 0.5f, 0.5f).gameObject);
        layer = Spr("Layer", machine.transform, 0, 0, 0.8f, 0.8f);
        cap = Spr("Cap", machine.transform, 0, 0.3f, 0.5f, 0.2f);
        barBg = Inactive(Obj("LoadingBar", station.transform, 0, 0.7f));
        bar = Img("Fill", barBg.transform);
        bar.fillAmount = 0;
        sound = Sound(station, pref + "Sound");
        ps = Add<ParticleSystem>(Obj("Particles", station.transform));
    }

    /// <summary>
    /// BeltEnd and TeleportIn are created with no parent at the given world points, then reparented
    /// with worldPositionStays true, so they keep those world positions. BeltEnd goes under the
    /// belt and TeleportIn under the belt's parent. PickPoint is local, 0.2 above the receiving
    /// station.
    /// </summary>
    static BeltMachinizm Belt(TowardsItemMover from, Vector3 end, Vector3 teleportStart, TowardsItemMover to)
    {
        var belt = Add<BeltMachinizm>(from.gameObject);
        belt.timeToMoveBuckets = 1.5f;
        belt.distanceBetweenBuckets = new Vector3(0.6f, 0, 0);
        belt.desPoint = Obj("BeltEnd", null, end.x, end.y, end.z).transform;
        belt.desPoint.SetParent(from.transform, true);
        belt.startingTeleportationPoint = Obj("TeleportIn", null, teleportStart.x, teleportStart.y, teleportStart.z).transform;
        belt.startingTeleportationPoint.SetParent(from.transform.parent, true);
        belt.endingTeleportationPoint = Obj("PickPoint", to.transform, 0, 0.2f).transform;
        belt.secondConnectedBelt = to;
        return belt;
    }

    /// <summary>
    /// Walks rows from y0 up and columns from x0 across in 0.5 steps; the 0.01 margin keeps x1 and
    /// y1 inside the loop. The footprint test is strict, so a tile centre exactly on a rectangle
    /// edge is kept. For example, the washer's rectangle (x 0.37 to 1.17, y -11.18 to -10.38)
    /// removes the four tiles at x 0.5 and 1.0, y -11.0 and -10.5.
    /// </summary>
    static void FloorTiles(Transform parent, float x0, float x1, float y0, float y1)
    {
        for (float y = y0; y <= y1 + 0.01f; y += Grid)
        {
            for (float x = x0; x <= x1 + 0.01f; x += Grid)
            {
                if (stationFootprints.Exists(r => x > r.x && x < r.x + r.width && y > r.y && y < r.y + r.height)) continue;
                var tile = Obj("Tile " + x.ToString("0.0") + "," + y.ToString("0.0"), parent, x, y, 0);
                tile.tag = "GridBox";
                tile.layer = ElementLayer;
                Box(tile, Grid, Grid);
                tiles.Add(Add<TurnToWall>(tile));
            }
        }
    }

    /// <summary>
    /// Distance is measured in x and y only. OrderBy is stable, so ties go to the earliest created
    /// tile: top screen before bottom screen, lower y first, then lower x. First throws if no tile
    /// exists.
    /// </summary>
    static TurnToWall NearestTile(Vector3 p) =>
        tiles.OrderBy(t => new Vector2(t.transform.position.x - p.x, t.transform.position.y - p.y).magnitude).First();

    static InstructorScript Worker(string name, Transform parent, float x, float y, float cameraY, GameObject countCircle)
    {
        // A z of -0.5 puts the worker between the stations (-1) and the tiles (0).
        var worker = Obj(name, parent, x, y, -0.5f);
        worker.tag = "Player";
        Add<SpriteRenderer>(worker).sprite = Blank(name, 0.6f, 1.2f);
        Add<Animator>(worker);
        var girl = Add<LaundryGirlController>(worker);
        girl.rightHand = Obj("RightHand", worker.transform, 0.3f, 0.2f).transform;
        girl.bucketPositionInHand = new Vector3(0, 0, -0.1f);
        girl.timeToShowDance = 5;
        girl.danceNames = new[] { "Dance1", "Dance2" };
        girl.walkingSound = Sound(worker, "walking");
        girl.arrayOfRotations = new[] { new Vector3(0, 0, 0), new Vector3(0, 180, 0), new Vector3(0, 90, 0), new Vector3(0, 270, 0) };
        var path = Add<PlayerAStar>(worker);
        path.gridStep = Grid;

        var instructor = Add<InstructorScript>(Obj(name + " Instructor", parent));
        // A layer mask with only bit 8 set (256), so the instructor's rays hit only stations and
        // tiles.
        instructor.ElementLayer = 1 << ElementLayer;
        instructor.countCircle = countCircle;
        instructor.cameraPos = new Vector3(0, cameraY, -10);
        instructor.currentPlayer = worker;
        // The pathfinder and the instructor point to each other: the instructor gets the worker
        // and the path gets the instructor.
        path.myEventInstructor = instructor;
        return instructor;
    }

    static void Customers(Transform world, TowardsItemMover desk0, TowardsItemMover desk1)
    {
        var manager = Add<CustomerManager>(Obj("CustomerManager", world));
        manager.QueueLineLimit = 3;
        manager.timeToCreateCustomer = 4;
        // Index 0 of the respawn, destination and desk-point arrays belongs to desk0 and index 1
        // to desk1. Each desk point is 0.2 above its desk, the same offset as the desk's own
        // BucketPlace.
        manager.arrayOfRespawnPoints = new[] { Obj("Respawn0", world, -3, 4.5f).transform, Obj("Respawn1", world, 3, 4.5f).transform };
        manager.arrayOfDestinationPlaces = new[] { Obj("Destination0", world, -1.02f, 0.9f).transform, Obj("Destination1", world, 1.2f, 0.9f).transform };
        manager.arrayOfBacketPlacementPoints = new[] { Obj("DeskPoint", desk0.transform, 0, 0.2f).transform, Obj("DeskPoint", desk1.transform, 0, 0.2f).transform };
        Transform home = Obj("HomePoint", world, -7, 4).transform;
        Transform endDesk = Obj("EndDeskPoint", world, -3.6f, -0.3f).transform;
        manager.arrayOfCustomers = new[] { Customer("Customer_A", home, endDesk), Customer("Customer_B", home, endDesk) };
    }

    /// <summary>A customer prefab: an inactive template holding its bucket and order pop-up.</summary>
    static GameObject Customer(string name, Transform home, Transform endDesk)
    {
        // The template is inactive and has no parent. Its four rotations are left as zero vectors,
        // and the two skin materials are empty apart from their names.
        var customer = Inactive(Obj(name));
        Add<Animator>(customer);
        var cc = Add<CustomerController>(customer);
        cc.arrayOfCustomerTextures = new[] { new Material { name = "skin1" }, new Material { name = "skin2" } };
        cc.HomePoint = home;
        cc.endDeskPoint = endDesk;
        cc.walkingSound = Sound(customer, "walking");
        cc.rightHand = Obj("RightHand", customer.transform, 0.3f, 0.2f).transform;
        cc.arrayOfRotation = new Vector3[4];
        Add<SkinnedMeshRenderer>(Obj("Body", customer.transform));

        var bucket = Obj("Bucket", cc.rightHand);
        cc.myBucket = bucket;
        var order = Add<OrderController>(bucket);
        order.personWhosOrder = customer;
        order.clothObject = Spr("Cloth", bucket.transform, 0, 0.1f, 0.4f, 0.2f).gameObject;
        order.wrapperObject = Inactive(Spr("Wrapper", bucket.transform, 0, 0, 0.5f, 0.5f).gameObject);
        Transform holder = Obj("OrderPopUpHolder", bucket.transform, 0, 0.8f).transform;
        order.orderPopUp = Obj("OrderPopUp", holder);
        // Each order adds one step to the previous one: 1, 2, then 3 icons, placed 0.3 apart (x 0,
        // 0.3, 0.6). Each icon's tag is the same string as the washer, dryer or ironing station
        // tag.
        string[][] orders =
        {
            new[] { "WashingMachine" },
            new[] { "WashingMachine", "DryerMachine" },
            new[] { "WashingMachine", "DryerMachine", "Ironing" },
        };
        order.TotalOrders = new GameObject[orders.Length];
        for (int i = 0; i < orders.Length; i++)
        {
            var o = Inactive(Obj("Order" + i, order.orderPopUp.transform));
            var seq = Add<OrderSequenceContainer>(o);
            seq.arrayOfOrdersSequence = new GameObject[orders[i].Length];
            for (int j = 0; j < orders[i].Length; j++)
            {
                var icon = Spr(orders[i][j] + "Icon", o.transform, j * 0.3f, 0, 0.25f, 0.25f).gameObject;
                icon.tag = orders[i][j];
                seq.arrayOfOrdersSequence[j] = icon;
            }
            order.TotalOrders[i] = o;
        }
        return customer;
    }

    static GameObject Tutorial(Transform world, InstructorScript top, InstructorScript bottom, MainScript main,
        TowardsItemMover desk0, TowardsItemMover desk1, TowardsItemMover belt1, TowardsItemMover belt3, TowardsItemMover washer,
        TowardsItemMover dryer, TowardsItemMover ironing, TowardsItemMover packing, TowardsItemMover belt2, TowardsItemMover finalPoint)
    {
        // The tutorial root starts inactive at z -5. It holds a 0.5 radius circle, a 15 by 10
        // overlay, and 13 inactive dialogs under one Dialog parent. Its myLayer is the same
        // single-layer mask the instructors get.
        var lesson = Inactive(Obj("Tutorial", world, 0, 0, -5));
        var t = Add<TutorialScript>(lesson);
        t.myCircle = Add<CircleCollider2D>(Obj("Circle", lesson.transform));
        t.myCircle.radius = 0.5f;
        t.blackTexture = Spr("Overlay", lesson.transform, 0, 0, 15, 10);
        t.intructor1 = top;
        t.intructor2 = bottom;
        t.upButton = main.goToUpButton;
        t.downButton = main.goToDownButton;
        t.pauseButton = main.pauseButton;
        t.dialogPopUp = Obj("Dialog", lesson.transform);
        t.arrayOfDialog = new GameObject[13];
        for (int i = 0; i < 13; i++) t.arrayOfDialog[i] = Inactive(Obj("Dialog" + i, t.dialogPopUp.transform));
        t.arrayOfInitBlocks = new[] { desk0, desk1 };
        t.belt1Mover = belt1; t.belt3Mover = belt3; t.washingMachine = washer; t.dryingMachine = dryer;
        t.ironning = ironing; t.packingMachine = packing; t.belt2Mover = belt2; t.deliveryBox = finalPoint;
        t.myLayer = 1 << ElementLayer;
        return lesson;
    }
}
