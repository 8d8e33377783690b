/*
 * Plays from home into the selection scene with saved prefs given as "name int value" strings,
 * then checks its behaviour by reading PlayerPrefs and scene objects directly. Covers default
 * seeding, sliding the three level panels, opening levels, store navigation, and buying or
 * reselecting decorations, irons and machines. The helpers below read coins, object presence,
 * button interactability and panel x. Active counts an object as present when Find returns it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 1, selection, through the real scene, then the rules it rests on.</summary>
public class SelectionTests : GameTest
{
    /// <summary>Boots home with these prefs and plays into the selection scene.</summary>
    void ToSelection(params string[] prefs)
    {
        Boot(prefs);
        // The first wait lets home settle and the second lets the selection scene load.
        Run("wait 1", "click PlayButton", "wait 2");
        Assert.Equal(1, Engine.CurrentScene);
    }

    static int Coins => PlayerPrefs.GetInt("coins");
    static bool Active(string name) => Find(name) != null;
    static bool Interactable(string name) => Find<Button>(name).interactable;
    static float X(string name) => Find(name).transform.localPosition.x;

    [Fact]
    public void FirstLaunchSeedsDefaultsAndShowsInterstitial()
    {
        ToSelection();
        // On first launch slot 0 of each machine row holds model 0 and slots 1 and 2 hold -1,
        // which later tests treat as an empty slot.
        Assert.Equal(new[] { 0, -1, -1, 0, -1, -1 }, new[] { "washMachineAtPlace0", "washMachineAtPlace1", "washMachineAtPlace2",
            "dryingMachineAtPlace0", "dryingMachineAtPlace1", "dryingMachineAtPlace2" }.Select(PlayerPrefs.GetInt));
        foreach (string owned in new[] { "IronObjectBought0", "ironSheetNumberBought0", "floorNumberBought0", "tableNumberBought0", "wallTextureNumberBought0" })
            Assert.Equal(1, PlayerPrefs.GetInt(owned));
        Assert.Equal(10, PlayerPrefs.GetInt("miniGame1Count"));
        Assert.Equal(10, PlayerPrefs.GetInt("miniGame2Count"));
        Assert.Contains("[ads] interstitial shown", Output);
    }

    [Fact]
    public void DefaultsAreNotSeededOverSavedValues()
    {
        ToSelection("washMachineAtPlace0 int 2", "miniGame1Count int 3");
        Assert.Equal(2, PlayerPrefs.GetInt("washMachineAtPlace0"));
        Assert.Equal(3, PlayerPrefs.GetInt("miniGame1Count"));
        // With one machine key saved, none of the other defaults are seeded either.
        Assert.False(PlayerPrefs.HasKey("washMachineAtPlace1"));
    }

    [Fact]
    public void LeftAndRightMoveThePanelsBy960()
    {
        ToSelection();
        Run("click LeftButton", "wait 1");
        // Left slides every panel by -960, from 0, 960, 1920 to -960, 0, 960; right undoes it.
        Assert.Equal(new[] { -960f, 0f, 960f }, new[] { X("Panel1"), X("Panel2"), X("Panel3") });
        Run("click RightButton", "wait 1");
        Assert.Equal(new[] { 0f, 960f, 1920f }, new[] { X("Panel1"), X("Panel2"), X("Panel3") });
    }

    [Fact]
    public void PanelsStopAtFirstAndThirdAndButtonsWaitForTheSlide()
    {
        ToSelection();
        // Right at the first panel changes nothing, since Panel1 is already at 0.
        Run("click RightButton", "wait 1");
        Assert.Equal(0f, X("Panel1"));
        Run("click LeftButton");
        // Straight after a click the opposite button stays disabled until the one-second slide
        // ends.
        Assert.False(Interactable("RightButton"));
        // Two more lefts reach the third panel at -1920, -960, 0, and left is enabled again once
        // the slide has finished.
        Run("wait 1", "click LeftButton", "wait 1", "click LeftButton", "wait 1");
        Assert.True(Interactable("LeftButton"));
        Assert.Equal(new[] { -1920f, -960f, 0f }, new[] { X("Panel1"), X("Panel2"), X("Panel3") });
    }

    [Fact]
    public void OpenLevelSetsItsSettingsShowsVideoAdAndLoadsGameplay()
    {
        ToSelection();
        Run("click Level1Button", "wait 1");
        // Level 1 sets 1 customer, 30 cash to earn, 300 time and 1 order.
        Assert.Equal(new[] { 1, 1, 30, 300, 1 }, new[] { SelectionScene.selectedLevelNumber, SelectionScene.numberOfCustomers,
            SelectionScene.TotalCashToEarn, SelectionScene.TotalLevelTime, SelectionScene.numberOfOrdersToServe });
        Assert.Contains("[ads] unity video ad shown", Output);
        Assert.Equal(2, Engine.CurrentScene);
    }

    [Fact]
    public void LevelOpensOnceThePreviousIsWonAndALockedOneDoesNothing()
    {
        // Saving Level1 as 1 marks level 1 won, which opens level 2; level 3 stays locked.
        ToSelection("Level1 int 1");
        Assert.True(Interactable("Level1Button"));
        Assert.True(Interactable("Level2Button"));
        Assert.False(Interactable("Level3Button"));
    }

    [Fact]
    public void StoreOpensEachPageGoesBackAndCloses()
    {
        ToSelection();
        Run("click StoreButton");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("StoreButton") || Active("LevelPanels") || Active("LeftButton") || Active("BackButton"));
        // Each page hides the main menu and shows Back; Back restores the menu and hides the page.
        foreach (var (button, page) in new[] { ("WashersButton", "WasherPage"), ("DryersButton", "DryerPage"), ("IronsButton", "IronPage"),
            ("IronSheetsButton", "IronSheetPage"), ("FloorsButton", "FloorPage"), ("TablesButton", "TablePage"), ("WallsButton", "WallPage") })
        {
            Run("click " + button);
            Assert.True(Active(page) && Active("BackButton"));
            Assert.False(Active("MainMenu"));
            Run("click BackButton");
            Assert.True(Active("MainMenu"));
            Assert.False(Active(page));
        }
        Run("click CloseButton");
        Assert.False(Active("Store"));
        Assert.True(Active("StoreButton") && Active("LevelPanels") && Active("RightButton"));
    }

    [Fact]
    public void OpeningTheStoreMarksSavedSelections()
    {
        // Saved selections disable their items: floor 2 and iron 1 are current, floor 0 is not.
        ToSelection("selectedFloorNumber int 2", "IronObject int 1");
        Run("click StoreButton", "click FloorsButton");
        Assert.False(Interactable("FloorPage/Item2"));
        Assert.True(Interactable("FloorPage/Item0"));
        Run("click BackButton", "click IronsButton");
        Assert.False(Interactable("IronPage/Item1"));
    }

    // Each decoration page has the same three branches.
    [Theory]
    [InlineData("IronSheetsButton", "IronSheetPage", "ironSheetNumberBought", "selectIronSheetNumber")]
    [InlineData("FloorsButton", "FloorPage", "floorNumberBought", "selectedFloorNumber")]
    [InlineData("TablesButton", "TablePage", "tableNumberBought", "selectedTableNumber")]
    [InlineData("WallsButton", "WallPage", "wallTextureNumberBought", "selectedWallTexture")]
    public void DecorationBuysAt250ReselectsFreeAndFailsWithTooFewCoins(string pageButton, string page, string bought, string selected)
    {
        // With 300 coins, item 2 at 250 leaves 50, records it as bought and selects it.
        ToSelection("coins int 300");
        Run("click StoreButton", "click " + pageButton, $"click {page}/Item2");
        Assert.Equal(50, Coins);
        Assert.Equal(2, PlayerPrefs.GetInt(selected));
        Assert.Equal(1, PlayerPrefs.GetInt(bought + "2"));
        Assert.False(Interactable(page + "/Item2"));
        Assert.True(Active("SuccessLine"));
        Run("wait 2.5");
        Assert.False(Active("SuccessLine"));
        // Once the success line hides, the popup returns to its resting y.
        Assert.Equal(-406f, Find("PurchasedPopUp").transform.localPosition.y);

        // Item 1 would cost 250 with only 50 left, so nothing is bought and the lose line shows.
        Run($"click {page}/Item1");
        Assert.Equal(50, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt(bought + "1"));
        Assert.True(Active("LoseLine"));

        // Item 0 is owned from first-launch seeding, so reselecting it is free and makes item 2
        // selectable again.
        Run($"click {page}/Item0");
        Assert.Equal(50, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt(selected));
        Assert.True(Interactable(page + "/Item2"));
        Assert.False(Interactable(page + "/Item0"));
    }

    [Fact]
    public void IronBuysAtItsPriceReselectsFreeAndFailsWithTooFewCoins()
    {
        // Iron 2 fails at 1499 coins, so its price is above 1499; iron 1 then takes 1000, leaving
        // 499.
        ToSelection("coins int 1499");
        Run("click StoreButton", "click IronsButton", "click IronPage/Item2");
        Assert.Equal(1499, Coins);
        Assert.True(Active("LoseLine"));
        Run("wait 2.5", "click IronPage/Item1");
        Assert.Equal(499, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("IronObject"));
        Assert.Equal(1, PlayerPrefs.GetInt("IronObjectBought1"));
        Assert.True(Active("SuccessLine"));
        Run("click IronPage/Item0");
        Assert.Equal(499, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("IronObject"));
        Assert.True(Interactable("IronPage/Item1"));
    }

    [Theory]
    [InlineData("WashersButton", "WasherPage", "washMachineAtPlace", "WasherIcon")]
    [InlineData("DryersButton", "DryerPage", "dryingMachineAtPlace", "DryerIcon")]
    public void MachineModelIsBoughtIntoAnEmptySlot(string pageButton, string page, string atPlace, string icon)
    {
        // Picking a model shows the slot chooser and hides its details, Back, Close and the other
        // models; slot 0 shows the seeded model 0 and slot 1 is empty.
        ToSelection("coins int 600");
        Run("click StoreButton", "click " + pageButton, $"click {page}/Model0");
        Assert.True(Active("Model0/PlaceContainer"));
        Assert.False(Active("Model0/Statics") || Active("BackButton") || Active("CloseButton") || Interactable(page + "/Model1"));
        Assert.Equal(icon + "0", Find<Image>("Slot0/Icon").sprite.name);
        Assert.False(Find<Image>("Slot1/Icon").enabled);

        Run("click PlaceContainer/Slot1");
        // Placing model 0 in empty slot 1 costs 500 (600 to 100) and stores model 0 in that slot.
        Assert.Equal(100, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt(atPlace + "1"));
        Assert.True(Active("SuccessLine") && Active("BackButton") && Active("Model0/Statics"));
        Assert.False(Active("Model0/PlaceContainer"));
        // Opening another model shows slot 1 now holding model 0.
        Run($"click {page}/Model2");
        var slot1 = Find<Image>("Slot1/Icon");
        Assert.True(slot1.enabled);
        Assert.Equal(icon + "0", slot1.sprite.name);
    }

    [Theory]
    [InlineData("WashersButton", "WasherPage", "washingMachine", "washMachineAtPlace")]
    [InlineData("DryersButton", "DryerPage", "dryingMachine", "dryingMachineAtPlace")]
    public void MachineSlotUsesAnOwnedOneFirstReturnsTheReplacedAndFailsWithTooFewCoins(string pageButton, string page, string owned, string atPlace)
    {
        // The pref gives two owned, unplaced units of model 1.
        ToSelection("coins int 999", owned + "1 int 2");
        Run("click StoreButton", "click " + pageButton, $"click {page}/Model1", "click PlaceContainer/Slot0");
        Assert.Equal(999, Coins);
        // An owned unit is used: coins stay at 999, the count drops from 2 to 1 and the model 0 it
        // replaces is added back as owned.
        Assert.Equal(1, PlayerPrefs.GetInt(atPlace + "0"));
        Assert.Equal(1, PlayerPrefs.GetInt(owned + "1"));
        Assert.Equal(1, PlayerPrefs.GetInt(owned + "0"));
        Assert.False(Active("SuccessLine") || Active("LoseLine"));
        // The same model into the slot that holds it: the one taken out goes back.
        Run($"click {page}/Model1", "click PlaceContainer/Slot0");
        // One unit is taken out and the replaced one goes back, so the count stays 1.
        Assert.Equal(1, PlayerPrefs.GetInt(owned + "1"));

        // Model 2 into empty slot 2 fails at 999 coins: the slot keeps -1 and the model stays
        // selectable.
        Run($"click {page}/Model2", "click PlaceContainer/Slot2");
        Assert.Equal(999, Coins);
        Assert.Equal(-1, PlayerPrefs.GetInt(atPlace + "2"));
        Assert.True(Active("LoseLine") && Active("CloseButton"));
        Assert.True(Interactable(page + "/Model2"));
    }

    [Fact]
    public void EscapeReturnsHome()
    {
        ToSelection();
        // Escape goes back to scene 0, the home scene with its Play button.
        Run("key Escape", "wait 1");
        Assert.Equal(0, Engine.CurrentScene);
        Assert.True(Active("PlayButton"));
    }
}
