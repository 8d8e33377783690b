/*
 * Builds the level-selection scene in code: a camera, a canvas, a SelectionScene object whose
 * three panels each hold one level button, left and right buttons, a back-key object and an
 * inactive store. Every button gets its click bound to a method of the SelectionScene or
 * StoreManager instance, so each component is added before the buttons that call it. Store pages,
 * machine models and item buttons come from the helpers at the end, which capture a copy of the
 * loop index so each button passes its own number to the store's buy, choose or place method.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 1, selection: three level panels with left/right buttons, the level buttons, the store
/// (seven pages, machine slots, purchase pop-up) and the back key to home.
/// </summary>
public static class SelectionSceneBuilder
{
    public static void Build()
    {
        MainCamera();
        var canvas = Obj("Canvas").transform;

        // Level panels, one level on each, 960 apart.
        var selection = Add<SelectionScene>(Obj("SelectionScene"));
        var panels = Obj("LevelPanels", canvas);
        // Panel i sits at x = 960 * i: 0, 960 and 1920. The loop writes into arrayOfPanels in
        // place, so SelectionScene must already hold an array of at least three.
        for (int i = 0; i < 3; i++) selection.arrayOfPanels[i] = Obj("Panel" + (i + 1), panels.transform, 960 * i).transform;
        // After the panel come the shown number, the unlockButtonAt value (empty for level 1),
        // customers, coins to earn, seconds and orders; level 2, for example, gets 3 customers, 60
        // coins, 240 seconds and 3 orders.
        Level(selection.arrayOfPanels[0], "1", "", 1, 30, 300, 1);
        Level(selection.arrayOfPanels[1], "2", "Level1", 3, 60, 240, 3);
        Level(selection.arrayOfPanels[2], "3", "Level2", 4, 100, 125, 4);
        var left = Btn("LeftButton", canvas, selection.LeftButton);
        var right = Btn("RightButton", canvas, selection.RightButton);
        selection.arrayOfLRButtons = new[] { left, right };

        Add<BackButtonScript>(Obj("BackButtonScript")).goToSceneName = "MainScene";

        // The store, closed at the start: its OnEnable marks the saved selections.
        var storeGo = Inactive(Obj("Store", canvas));
        // Added while its object is inactive, so Unity holds back the StoreManager's Awake and
        // OnEnable until the object is activated, by which time every field below is set.
        var store = Add<StoreManager>(storeGo);
        var storeButton = Btn("StoreButton", canvas, store.EnableStore);
        // The whole LevelPanels object is hidden here along with the buttons, not each level
        // button.
        store.arrayOfButtonsToHide = new[] { storeButton.gameObject, panels, left.gameObject, right.gameObject };
        store.MainMenu = Obj("MainMenu", storeGo.transform);
        store.backButton = Btn("BackButton", storeGo.transform, store.GoToMainPageAgain).gameObject;
        store.closeButton = Btn("CloseButton", storeGo.transform, store.DisableStore).gameObject;

        var menu = store.MainMenu.transform;
        Btn("WashersButton", menu, store.EnableWashingMachinePage);
        Btn("DryersButton", menu, store.EnableDryingMachinePage);
        Btn("IronsButton", menu, store.EnableIronningPage);
        Btn("IronSheetsButton", menu, store.EnableIronSheetPage);
        Btn("FloorsButton", menu, store.EnableFloorPage);
        Btn("TablesButton", menu, store.EnableTablesPage);
        Btn("WallsButton", menu, store.EnableWallPage);

        // Each page is an inactive child of the store, shown only once something activates it.
        store.washingMachinePage = Page("WasherPage", storeGo);
        // Three blank sprites per machine type, for example WasherIcon0 to WasherIcon2.
        store.washingMachineIcon = Icons("WasherIcon");
        store.arrayOfWashingMachineButtons = Machines(store.washingMachinePage, store.BuyWashingMachineAt, store.SetWashingMachineToPlace);
        store.DryerMachinePage = Page("DryerPage", storeGo);
        store.dryingMachineIcon = Icons("DryerIcon");
        store.arrayOfDryerMachineButtons = Machines(store.DryerMachinePage, store.BuyDryingMachineAt, store.SetDryingMachineToPlace);
        store.ironObjectPage = Page("IronPage", storeGo);
        // The other five pages use Items: three plain buttons each, with no icons or slots.
        store.arrayOIronObjectButtons = Items(store.ironObjectPage, store.BuyIronAt);
        store.ironSheetPage = Page("IronSheetPage", storeGo);
        store.arrayOfIronSheetButtons = Items(store.ironSheetPage, store.BuyIronSheetAt);
        store.floorPage = Page("FloorPage", storeGo);
        store.arrayOfFloorButtons = Items(store.floorPage, store.BuyFloorAt);
        store.tablesPage = Page("TablePage", storeGo);
        store.arrayOfTableButtons = Items(store.tablesPage, store.BuyTableAt);
        store.wallPage = Page("WallPage", storeGo);
        store.arrayOfWallButtons = Items(store.wallPage, store.BuyWallAt);

        // The pop-up sits 406 units below the store's centre, and both of its lines start hidden.
        store.purchasedPopUp = Obj("PurchasedPopUp", storeGo.transform, 0, -406);
        store.successLine = Inactive(Txt("SuccessLine", store.purchasedPopUp.transform, "Purchased!").gameObject);
        store.loseLine = Inactive(Txt("LoseLine", store.purchasedPopUp.transform, "Not enough coins").gameObject);
    }

    /// <summary>A level button, locked until its LevelSelectionButton opens it and adds its click.</summary>
    static void Level(Transform panel, string number, string unlockAt, int customers, int coins, int seconds, int orders)
    {
        var button = Btn("Level" + number + "Button", panel);
        // Starts locked; the LevelSelectionButton added below is what opens it.
        button.interactable = false;
        Txt("Label", button.transform, "Level " + number);
        var level = Add<LevelSelectionButton>(button.gameObject);
        level.levelNumber = number;
        level.unlockButtonAt = unlockAt;
        level.characterInScene = customers;
        level.CoinsToEarnInScene = coins;
        level.playingTimeInScene = seconds;
        level.numberOfOrders = orders;
    }

    static GameObject Page(string name, GameObject store) => Inactive(Obj(name, store.transform));

    static Sprite[] Icons(string name) => new[] { Blank(name + "0"), Blank(name + "1"), Blank(name + "2") };

    /// <summary>Items 0-2 of a page, each wired to buy(i).</summary>
    static Button[] Items(GameObject page, Action<int> buy)
    {
        var buttons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // Each lambda needs its own copy. If the lambdas captured i, every button would call
            // buy(3), the loop's final value.
            int k = i;
            buttons[i] = Btn("Item" + i, page.transform, () => buy(k));
        }
        return buttons;
    }

    /// <summary>
    /// Models 0-2 wired to choose(i); each holds "Statics" and an inactive "PlaceContainer" with
    /// slots 0-2 wired to place(slot), each slot's first child an empty, disabled icon image.
    /// </summary>
    static Button[] Machines(GameObject page, Action<int> choose, Action<int> place)
    {
        // One blank sprite is shared by all nine slot icons on the page.
        var empty = Blank("emptySlot");
        var buttons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            int model = i;
            buttons[i] = Btn("Model" + i, page.transform, () => choose(model));
            Txt("Statics", buttons[i].transform, "Model " + i);
            var container = Inactive(Obj("PlaceContainer", buttons[i].transform)).transform;
            for (int s = 0; s < 3; s++)
            {
                // Copied for the same reason as in Items, so slot s calls place(s) and not
                // place(3).
                int slot = s;
                var slotButton = Btn("Slot" + s, container, () => place(slot));
                Img("Icon", slotButton.transform, empty).enabled = false;
            }
        }
        return buttons;
    }
}
