/*
 * Drives the gameplay scene with the host's command strings (tap at world coordinates, click a
 * named button, wait seconds, slide a slider) and checks the scene objects, PlayerPrefs and
 * printed output that result. Each test boots with its own prefs lines, mostly the Seeded set, and
 * StartLevel loads scene 2 and presses Start. The helpers below look objects up by hierarchy name
 * each time they are called. Taps near y 0 hit the top screen's stations and taps near y -10 hit
 * the bottom screen's, which DownButton brings into view and UpButton leaves; the waits give walks
 * and machine cycles time to finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The gameplay scene (level 2 unless said otherwise).</summary>
public class GameplayTests : GameTest
{
    /// <summary>
    /// Looked up by path on every call, so it returns whatever object sits on the first delivery
    /// point's desk at that moment.
    /// </summary>
    static OrderController DeskBucket() => Find<OrderController>("DeliveryPoint (0)/DeskPoint/Bucket");
    /// <summary>
    /// The instructor holding the top worker's queued stations (arrayOfPathsToGo) and the number
    /// badges shown for them (arrayOfNumbering).
    /// </summary>
    static InstructorScript Top() => Find<InstructorScript>("Worker_Top Instructor");
    static LaundryGirlController Worker(string name) => Find<LaundryGirlController>(name);

    /// <summary>Desk bucket to Belt_1, down to the washer and dryer, packed and back up to the final point.</summary>
    void ServeWashAndDry()
    {
        // The washer (0.77, -10.78) and the dryer (0.01, -8) are each tapped twice with a
        // 12-second wait between. The packing tap (-4, -10.95) comes after, then UpButton and the
        // two top taps that end at the customer.
        Run("tap -1.02 -0.03", "tap 2.24 -2.02", "wait 7", "click DownButton", "tap -2.31 -7.94", "tap 0.77 -10.78", "wait 12",
            "tap 0.77 -10.78", "tap 0.01 -8", "wait 12", "tap 0.01 -8", "tap -4 -10.95", "wait 8",
            "click UpButton", "tap -1.83 -2.81", "tap -2.75 -1.05", "wait 8");
    }

    [Fact]
    public void LevelStartShowsThePageAppliesUpgradesAndStartsPlay()
    {
        // washMachineAtPlace0 appears twice, the seeded 0 and then 1; the washer1 sprite checked
        // below shows that the later line is the one read.
        Boot(Seeded.Concat(new[] { "selectedFloorNumber int 2", "IronObject int 1", "washMachineAtPlace0 int 1" }).ToArray());
        SelectionScene.selectedLevelNumber = 2;
        SelectionScene.numberOfCustomers = 3;
        SelectionScene.TotalCashToEarn = 60;
        SelectionScene.TotalLevelTime = 125;
        LoadingScene.LoadScene(2);
        Run("wait 0.5");
        // TimeText shows the 125 seconds as minutes and zero-padded seconds: 125 = 2 * 60 + 5, so
        // 2:05.
        Assert.Equal(new[] { "2", "3", "2:05", "60" },
            new[] { "LevelText", "CustomerText", "TimeText", "TargetScoreText" }.Select(n => Find<Text>("StartingPage/" + n).text));
        Assert.Equal(GameState.Start, GamePlay.instance.GameStates);
        Assert.Equal("floor2", Find<SpriteRenderer>("World/Ground").sprite.name);
        Assert.Equal("iron1", Find<SpriteRenderer>("IronObject").sprite.name);
        Assert.Equal("washer1", Find<SpriteRenderer>("WashingMachine/Machine/Layer").sprite.name);
        // The upgrade also sets the washer's currentTimeOfMachine, here 4, while the dryer, with
        // no upgrade, keeps its dryer0 sprite.
        Assert.Equal(4, Find<WashingMachineController>("WashingMachine").currentTimeOfMachine);
        Assert.Equal("dryer0", Find<SpriteRenderer>("DryerMachine/Machine/Layer").sprite.name);
        Run("click StartButton", "wait 0.6");
        // Within 0.6 s of Start the starting page has slid up to local y 592, compared to two
        // decimal places.
        Assert.Equal(592f, Find("StartingPage").transform.localPosition.y, 2);
        Assert.Equal(GameState.Playing, GamePlay.instance.GameStates);
        Assert.NotNull(Find("TopBar"));
        // Level 2 has no lesson; the level-1 lesson is tested in LessonTests.
        Assert.Null(Find("Tutorial"));
    }

    [Fact]
    public void CustomersQueueWithinTheLimitAndMoveUp()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        Run("wait 30");
        var customers = Object.FindObjectOfType<CustomerManager>().GetComponentsInChildren<CustomerController>();
        // With numberOfCustomers at 3, thirty seconds in there are six customers present, and
        // exactly two of them are being served.
        Assert.Equal(6, customers.Length);
        Assert.Equal(2, customers.Count(c => c.myCurrentState == CustomerStates.Serving));
        var bucket = DeskBucket();
        Assert.NotEmpty(bucket.arrayOfOrderListToDo);
        // Each task of an order is a station's object name.
        Assert.True(bucket.arrayOfOrderListToDo.All(t => t == "WashingMachine" || t == "DryerMachine" || t == "Ironing"));
        // The next customer is the queued one heading for the same spot as the customer whose
        // order is on the desk bucket, and the nearest to that spot.
        var second = customers.Where(c => c.desPos == bucket.personWhosOrder.GetComponent<CustomerController>().desPos && c.myCurrentState == CustomerStates.Queue)
            .OrderBy(c => Vector3.Distance(c.transform.position, c.desPos)).First();
        // Tapping the desk bucket takes the order away; within 4 s the next customer is Serving,
        // and after 4 s more its order is the one on the desk bucket.
        Run("tap -1.02 -0.03", "wait 4");
        Assert.Equal(CustomerStates.Serving, second.myCurrentState);
        Run("wait 4");
        Assert.Equal(second.gameObject, DeskBucket().personWhosOrder);
    }

    [Fact]
    public void RouteIsNumberedCappedAtEightAndSkipsRepeats()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        ShadeOver(2.24f, -2.02f); // the tap's ray passes colliders off the stations' layer
        // Eleven taps: the second Belt_1 tap repeats the last entry and is dropped, while the
        // alternating DeliveryPoint (2) and (3) taps are kept. That makes Belt_1 plus seven
        // alternating entries, eight in all, so the last two taps go past the cap and are dropped.
        Run("tap 2.24 -2.02", "tap 2.24 -2.02", "tap 3.6 -3.2", "tap 0.6 -3.6", "tap 3.6 -3.2", "tap 0.6 -3.6", "tap 3.6 -3.2",
            "tap 0.6 -3.6", "tap 3.6 -3.2", "tap 0.6 -3.6", "tap 3.6 -3.2");
        var route = Top();
        Assert.Equal(8, route.arrayOfPathsToGo.Count);
        Assert.Equal(new[] { "Belt_1", "DeliveryPoint (2)", "DeliveryPoint (3)" }, route.arrayOfPathsToGo.Take(3).Select(g => g.name));
        // Badges are numbered from 0 in route order.
        Assert.Equal("0,1,2,3,4,5,6,7", string.Join(",", route.arrayOfNumbering.Select(n => n.GetComponentInChildren<Text>().text)));
        Run("wait 2");
        // Two seconds of walking have used up at least the first entry; the badges are renumbered
        // from 0 and there is still exactly one per remaining entry.
        Assert.True(route.arrayOfPathsToGo.Count < 8);
        Assert.Equal("0", route.arrayOfNumbering[0].GetComponentInChildren<Text>().text);
        Assert.Equal(route.arrayOfPathsToGo.Count, route.arrayOfNumbering.Count);
        Run("wait 15");
        Assert.Empty(route.arrayOfPathsToGo);
        // The eighth entry, the last one kept, is DeliveryPoint (2), so once the route is empty
        // the worker stands at that point's x.
        Assert.Equal(Find<TowardsItemMover>("DeliveryPoint (2)").myStandingPoint.transform.position.x, Worker("Worker_Top").transform.position.x);
    }

    [Fact]
    public void StationsRefuseABucketWhoseNextTaskIsAnother()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        // Worker_Bottom picks up the bucket at (-2.31, -7.94) and taps the dryer, but the order's
        // first task is washing: the dryer takes nothing, and the worker keeps the bucket with
        // both tasks still to do.
        Run("wait 7", "tap -1.02 -0.03", "tap 2.24 -2.02", "wait 7", "click DownButton", "tap -2.31 -7.94", "tap 0.01 -8", "wait 5");
        var worker = Worker("Worker_Bottom");
        Assert.True(worker.hasBox);
        Assert.Null(Find<TowardsItemMover>("DryerMachine").bucketObject);
        Assert.Equal(new[] { "WashingMachine", "DryerMachine" }, worker.myBucket.GetComponent<OrderController>().arrayOfOrderListToDo);
    }

    [Fact]
    public void AFullBeltShowsItsError()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        // Two buckets taken to Belt_1 nine seconds apart; the first is still on the belt when the
        // worker brings the second.
        Run("wait 7", "tap -1.02 -0.03", "tap 2.24 -2.02", "wait 9", "tap -1.02 -0.03", "tap 2.24 -2.02");
        // Polls in 0.1 s steps, at most 50 of them (5 s), until the error shows, rather than one
        // fixed wait.
        for (int i = 0; i < 50 && Find("BeltFullError") == null; i++) Run("wait 0.1");
        Assert.NotNull(Find("BeltFullError"));
        Assert.True(Worker("Worker_Top").hasBox);
        Assert.Single(Find<BeltMachinizm>("Belt_1").arrayOfCurrentBuckets);
        // The error is removed again within 1.1 s, and the worker still holds the second bucket.
        Run("wait 1.1");
        Assert.Null(Find("BeltFullError"));
    }

    [Fact]
    public void AnUnfinishedOrderLeavesUnpaid()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        Run("wait 7");
        var bucket = DeskBucket();
        // Packed with washing and drying still to do.
        Run("tap -1.02 -0.03", "tap 2.24 -2.02", "wait 7", "click DownButton", "tap -2.31 -7.94", "tap -4 -10.95", "wait 8",
            "click UpButton", "tap -1.83 -2.81", "tap -2.75 -1.05", "wait 8");
        // The packed order still reaches its customer, who leaves without paying: the coin count
        // stays 0 and the customer count text is unchanged at 3.
        Assert.True(bucket.isPassThroughtPackingMachine);
        Assert.NotEmpty(bucket.arrayOfOrderListToDo);
        Assert.False(Worker("Worker_Top").hasBox);
        Assert.False(bucket.personWhosOrder.activeSelf);
        Assert.Equal("0", Find<Text>("CoinCount").text);
        Assert.Equal("3", Find<Text>("CustomerCount").text);
    }

    [Fact]
    public void TwoScreensMoveTheCameraControlAndBanner()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        // A route queued on the top screen goes on while the bottom one is shown, and back.
        Run("wait 7", "tap -1.02 -0.03", "tap 0.6 -3.6", "click DownButton");
        // DownButton moves the camera to y -10, hands control to Worker_Bottom, sets the top
        // instructor's stop flag, hides the banner and removes the button itself.
        Assert.Equal(-10f, Camera.main.transform.position.y);
        Assert.Equal("Worker_Bottom", MainScript.instance.currentPlayer.name);
        Assert.True(Top().stop);
        Assert.False(EasyMobile.Advertising.IsBannerShown);
        Assert.Null(Find("DownButton"));
        Run("wait 6");
        Assert.Empty(Top().arrayOfPathsToGo);
        Assert.NotNull(Find<TowardsItemMover>("DeliveryPoint (3)").bucketObject);
        // A bottom route to the packing station and then the washer is queued, then UpButton
        // reverses all of the above.
        Run("tap -4 -10.95", "tap 0.77 -10.78", "click UpButton");
        Assert.Equal(0f, Camera.main.transform.position.y);
        Assert.Equal("Worker_Top", MainScript.instance.currentPlayer.name);
        Assert.False(Top().stop);
        Assert.True(EasyMobile.Advertising.IsBannerShown);
        Run("wait 8");
        var bottom = Find<InstructorScript>("Worker_Bottom Instructor");
        Assert.Empty(bottom.arrayOfPathsToGo);
        Vector3 washer = Find<TowardsItemMover>("WashingMachine").myStandingPoint.transform.position;
        // Compared as an (x, y) pair, so the worker's z is not checked.
        Assert.Equal((washer.x, washer.y), (Worker("Worker_Bottom").transform.position.x, Worker("Worker_Bottom").transform.position.y));
    }

    [Fact]
    public void TimerRunsOnlyWhilePlayingAndTheLevelIsLostAtZero()
    {
        Boot(Seeded);
        SelectionScene.numberOfCustomers = 3;
        SelectionScene.TotalCashToEarn = 60;
        SelectionScene.TotalLevelTime = 8;
        LoadingScene.LoadScene(2);
        Run("wait 2");
        // Before Start the timer reads 0:00 rather than the level's 8 seconds.
        Assert.Equal("0:00", Find<Text>("TimeManager/TimeText").text);
        Run("click StartButton", "wait 1.6");
        Assert.Equal("0:07", Find<Text>("TimeManager/TimeText").text);
        Assert.False(Find<AudioSource>("Alarm").enabled);
        Run("click PauseButton", "wait 3", "click ResumeButton", "wait 5");
        // Only play time is counted: 1.6 s, then 5 s after resuming, is 6.6 s of the 8, shown as
        // 0:02; the 3 s spent paused are not taken off.
        Assert.Equal("0:02", Find<Text>("TimeManager/TimeText").text);
        Assert.True(Find<AudioSource>("Alarm").isPlaying);
        Run("wait 2.5");
        // Another 2.5 s brings play time to 9.1 s, past the 8, so the level is lost; a Vungle ad
        // is shown with the losing page.
        Assert.NotNull(Find("LosingPage"));
        Assert.Null(Find("WinningPage"));
        Assert.Contains("[ads] vungle ad", Output);
    }

    [Fact]
    public void WinningAtExactlyTheTargetSavesCoinsUnlocksAndAsksForARating()
    {
        Boot(Seeded.Concat(new[] { "coins int 100" }).ToArray());
        StartLevel(2, 1, 20, 240);
        Run("wait 7");
        var bucket = DeskBucket();
        Assert.Equal(new[] { "WashingMachine", "DryerMachine" }, bucket.arrayOfOrderListToDo);
        var customer = bucket.personWhosOrder;
        ServeWashAndDry();
        Assert.Empty(bucket.arrayOfOrderListToDo);
        Assert.True(bucket.isPassThroughtPackingMachine);
        // The order is worth 20, exactly the level's target, and that is enough to win.
        Assert.Equal(20, bucket.valueOfThisBucket);
        Run("wait 3");
        Assert.False(customer.activeSelf);
        Assert.NotNull(Find("WinningPage"));
        // The 100 saved coins plus the 20 earned make 120, shown on the page and written back to
        // coins.
        Assert.Equal("120", Find<Text>("WinningPage/TotalCoinsText").text);
        Assert.Equal("20", Find<Text>("WinningPage/EarnedScoreText").text);
        Assert.Equal(120, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.NotNull(Find("RateUsPopUp"));
        // Later closes the pop-up without setting IsWeRated.
        Run("click LaterButton");
        Assert.Null(Find("RateUsPopUp"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsWeRated"));
    }

    [Fact]
    public void CoinsOfTwoCustomersPaidCloseTogetherAddUpAndEndTheLevelOnce()
    {
        Boot(Seeded);
        StartLevel(2, 2, 40, 240);
        var main = MainScript.instance;
        // As two deliveries do: the second count-up starts while the first still runs.
        main.OneMoreCustomerServed();
        main.AddCoinsToMainCounter(30);
        Run("wait 0.2");
        main.OneMoreCustomerServed();
        main.AddCoinsToMainCounter(10);
        Run("wait 5");
        // The 30 and the 10 coins, paid 0.2 s apart, add up to 40, the target.
        Assert.Equal("40", main.coinCountText.text);
        Assert.Equal(40, main.TotalCoinsEarned);
        // Exactly one Ending state line, so the two payments end the level only once.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "Ending state"));
        Assert.NotNull(Find("WinningPage"));
        Assert.Equal(40, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void AWinAfterRatingShowsAVideoAdAndRatingSavesIt()
    {
        Boot(Seeded.Concat(new[] { "IsWeRated int 1" }).ToArray());
        // With a target of 0 and a one-second limit the level ends as a win within the 4-second
        // wait.
        StartLevel(2, 1, 0, 1);
        Run("wait 4");
        // Since IsWeRated is 1, the win shows a Unity video ad instead of the rating pop-up.
        Assert.Null(Find("RateUsPopUp"));
        Assert.Contains("[ads] unity video ad shown", Output);
        // Reset to 0 and the pop-up shown by hand, so that RateButton's own effect on the pref can
        // be seen.
        PlayerPrefs.SetInt("IsWeRated", 0);
        RateUsScript.instance.ShowRateUs();
        Run("click RateUsPopUp/RateButton");
        Assert.Equal(1, PlayerPrefs.GetInt("IsWeRated"));
        Assert.Contains("[url] market://details?id=com.example.laundryshop", Output);
        Assert.Null(Find("RateUsPopUp"));
    }

    [Fact]
    public void PauseMenuFreezesTimeAndSetsVolumes()
    {
        Boot(Seeded.Concat(new[] { "currentMusicVolume float 0.25", "currentSoundVolume float 0.75" }).ToArray());
        Run("wait 0.1");
        StartLevel(2, 3, 60, 240);
        Run("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameState.Pause, GamePlay.instance.GameStates);
        Assert.Equal(0.25f, Find<Slider>("MusicSlider").value);
        Assert.Equal(0.75f, Find<Slider>("SoundSlider").value);
        // Each slider writes its pref and applies it at once: music to the bgMusic AudioSource,
        // sound to AudioListener.volume.
        Run("slide MusicSlider 0.6", "slide SoundSlider 0.4");
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("currentMusicVolume"));
        Assert.Equal(0.6f, MainScene.bgMusic.GetComponent<AudioSource>().volume);
        Assert.Equal(0.4f, AudioListener.volume);
        Run("click PausePage/RateButton");
        Assert.Contains("[url] market://", Output);
        Run("click PauseButton", "click ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Playing, GamePlay.instance.GameStates);
        // Replay reloads scene 2, which shows its starting page again, so Start has to be pressed
        // once more.
        Run("click PauseButton", "click PausePage/ReplayButton", "wait 0.1");
        Assert.Equal(2, Engine.CurrentScene);
        Run("wait 0.5", "click StartButton", "wait 0.6");
        Assert.Equal(GameState.Playing, GamePlay.instance.GameStates);
        // Levels loads scene 1 and puts timeScale back to 1 after the pause had set it to 0.
        Run("click PauseButton", "click PausePage/LevelsButton", "wait 0.1");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseHomeRestoresTimeAndLoadsHome()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        Run("click PauseButton", "click PausePage/HomeButton", "wait 0.1");
        Assert.Equal(0, Engine.CurrentScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AnIdleWorkerDancesAndAWalkingOneDoesNot()
    {
        Boot(Seeded);
        StartLevel(2, 3, 60, 240);
        Run("wait 3.5");
        // About 4.1 s after Start the idle worker is not dancing yet; a second later its animator
        // state starts with Dance.
        Assert.DoesNotContain("Dance", Worker("Worker_Top").GetComponent<Animator>().currentState);
        Run("wait 1");
        Assert.StartsWith("Dance", Worker("Worker_Top").GetComponent<Animator>().currentState);
        // A route tap sets the worker walking, and 4.8 s later it is still not dancing.
        Run("tap 0.6 -3.6", "wait 4.8");
        Assert.DoesNotContain("Dance", Worker("Worker_Top").GetComponent<Animator>().currentState);
    }
}
