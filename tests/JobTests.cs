// One test a job of ../shared/jobs.md, each through the scene as the example builds it.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene, drives it with Host buttons, keys, clicks, frames and waits, and then
/// checks the scene name, the objects found, Time.timeScale and component fields. Parallel runs are
/// disabled for the assembly because Host keeps the scene, destroy queue and active scene in static
/// state, and some tests write PlayerPrefs.txt.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The name is read again on each use, so it reflects the last scene load that has taken
    /// effect.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void MainMenuLoadsUnlockedLevelsAndQuits()
    {
        // With no saved stars the Cleaning button must leave the scene on MainMenu. The file is
        // deleted first so stars left by an earlier run cannot unlock the level.
        File.Delete("PlayerPrefs.txt");
        Load("MainMenu");
        Host.Button("Cleaning");
        Assert.Equal("MainMenu", Scene);
        // Saving Stars1=2 must make the same button load CleaningLvl. The file is removed again
        // straight after the press so that later tests start without saved stars.
        File.WriteAllText("PlayerPrefs.txt", "Stars1=2\n");
        Host.Button("Cleaning");
        File.Delete("PlayerPrefs.txt");
        Assert.Equal("CleaningLvl", Scene);
        Load("MainMenu");
        Host.Button("Tutorial");
        Assert.Equal("TutorialLvl", Scene);
        Load("MainMenu");
        Host.Button("Quit");
        // Quitting is observed through the Host.Quit flag, because the test process keeps running.
        Assert.True(Host.Quit);
    }

    [Fact]
    public void SlidesStepWithBackHiddenFirstAndNextHiddenLast()
    {
        Load("MainMenu");
        Host.Button("How To Play");
        // After one frame on the first slide, Back must not be found. GameObject.Find searches
        // Host.Active(), so a hidden object gives null.
        Host.Frame();
        Assert.Null(GameObject.Find("Back"));
        Host.Button("Next");
        Host.Button("Next");
        // Two Next presses from slide 1 reach slide 3, which must hide Next. One Back press then
        // returns to slide 2 and brings Next back.
        Assert.Equal("Slide 3", Find<Image>("Slide").sprite.name);
        Assert.Null(GameObject.Find("Next"));
        Host.Button("Back");
        Assert.Equal("Slide 2", Find<Image>("Slide").sprite.name);
        Assert.NotNull(GameObject.Find("Next"));
    }

    [Fact]
    public void HelpPanelFreezesTimeWhileOpen()
    {
        Load("CleaningLvl");
        // The reference is taken before Help is opened, so MenusAlreadyActive can be checked with
        // the panel both open and closed.
        var help = Find<LevelManagerAndTutorial>("LevelManager");
        Host.Button("Help");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(help.MenusAlreadyActive());
        Host.Button("Show Tips");
        Assert.NotNull(GameObject.Find("Tips"));
        Host.Button("Hide Tips");
        Assert.Null(GameObject.Find("Tips"));
        // A second Help press closes the panel, and it must restore timeScale to 1 as well as hide
        // the panel.
        Host.Button("Help");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Help Panel"));
        Assert.False(help.MenusAlreadyActive());
        // TutorialLvl must start frozen at timeScale 0, and its Back To Menu button must still
        // work while time is stopped.
        Load("TutorialLvl");
        Assert.Equal(0f, Time.timeScale);
        Host.Button("Back To Menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PauseMenuFreezesResumesAndLeaves()
    {
        Load("CleaningLvl");
        // Escape toggles the pause: the first press freezes time and shows Pause Panel, and the
        // second resumes time and removes it.
        Host.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Pause Panel"));
        Host.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Pause Panel"));
        // A third Escape pauses again so Main Menu can be pressed. Leaving this way must also put
        // timeScale back to 1.
        Host.Key(KeyCode.Escape);
        Host.Button("Main Menu");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RReloadsTheLevelRunning()
    {
        Load("PestLvl");
        // The old Toolbar is kept so that after R it can be checked to compare equal to null
        // (destroyed) while a new Toolbar is found. R is pressed from the pause menu, and the
        // reload must undo the freeze.
        GameObject toolbar = GameObject.Find("Toolbar");
        Host.Key(KeyCode.Escape);
        Host.Key(KeyCode.R);
        Assert.True(toolbar == null);
        Assert.Equal("PestLvl", Scene);
        Assert.NotNull(GameObject.Find("Toolbar"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AllCatsFedShowsTheWinScreenAndContinueLoadsTheNextLevel()
    {
        Load("CleaningLvl");
        var spawner = Find<CatCountAndSpawner>("EventManager");
        // Two fed cats are set and the count is refreshed directly instead of feeding real cats.
        // The Win Panel and the freeze are checked after one frame.
        spawner.catsFed = 2;
        spawner.UpdateCatCount();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Win Panel"));
        Assert.Equal(0f, Time.timeScale);
        Host.Button("Continue");
        // Continue from CleaningLvl leads to PestLvl, where one frame later time must be running
        // again.
        Assert.Equal("PestLvl", Scene);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        // Calling Lose directly on the Ui object's WinOrLose must show Lose Panel and freeze time,
        // and Home from there returns to MainMenu.
        Find<WinOrLose>("Ui").Lose();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Lose Panel"));
        Assert.Equal(0f, Time.timeScale);
        Host.Button("Home");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void CatsArriveEveryIntervalUpToTheNumberToFeed()
    {
        Load("PestLvl");
        // Log captures the output of a 4.1 second wait. The output must contain "(sound) ", and
        // exactly one cat must exist, at x = -9 or x = 9.
        string log = Log(() => Host.Wait(4.1f));
        Assert.Contains("(sound) ", log);
        Assert.Single(Cats());
        Assert.Contains(Cats()[0].transform.position.x, new[] { -9f, 9f });
        Assert.Equal("0/2", Find<TextMeshProUGUI>("Cats Fed").text);
        // After 12.1 seconds in all there must be exactly two cats, the same number as the
        // denominator of the "0/2" counter.
        Host.Wait(8);
        Assert.Equal(2, Cats().Length);
    }

    [Fact]
    public void EndlessDifficultyLowersOddsAndRaisesTheModifier()
    {
        Load("EndlessLevel");
        var spawner = Find<CatCountAndSpawner>("EventManager");
        var endless = spawner.GetComponent<EndlessLevel>();
        // Right after the load, a spawned cat gets Odds 5. One second later Difficulty must have
        // risen above 0.
        spawner.SpawnCat();
        Assert.Equal(5, Cats().Last().Odds);
        Host.Wait(1);
        Assert.True(endless.Difficulty > 0);
        // With Difficulty at its maximum and 25 cats spawned, the next cat's Odds must be 1 and
        // the cleanliness modifier must be 25. AddCat then must not change the count of 25.
        endless.Difficulty = endless.maxDifficulty;
        spawner.CurrentCatsSpawned = 25;
        spawner.SpawnCat();
        Assert.Equal(1, Cats().Last().Odds);
        Assert.Equal(25, Find<CleanlinessBar>("Cleanliness Score").modifier);
        spawner.AddCat();
        Assert.Equal(25, spawner.CurrentCatsSpawned);
        spawner.CurrentCatsSpawned = 100;
        // At 100 spawned, SpawnCat must switch catToSpawn to the catToSpawn100 prefab itself,
        // which is checked by reference.
        spawner.SpawnCat();
        Assert.Same(spawner.catToSpawn100, spawner.catToSpawn);
    }

    [Fact]
    public void ToolbarPlacesAndFillsABowlAndTheWaitingCatComes()
    {
        Load("PestLvl");
        // A cat at (-9, -3) has no secured location while no filled bowl exists. Filling a food
        // bowl at (-3, 0) tags the bowl, swaps in the full sprite and secures the cat a target
        // named Left.
        CatMovement cat = Cat(-9, -3, 0.5f);
        Assert.False(cat.LocationSecured);
        GameObject bowl = FilledBowl("Food Bowl", "Food Bag", -3, 0);
        Assert.Equal("filledFoodBowls", bowl.tag);
        Assert.Same(GlobalSpriteStorage.fullFoodBowl, bowl.GetComponent<SpriteRenderer>().sprite);
        Assert.True(cat.LocationSecured);
        Assert.Equal("Left", cat.aiSetter.target.name);
        // Trash is used on the water bowl's own point. The bowl compares equal to null only after
        // Host.Frame, because Destroy queues the object until the end of the frame.
        GameObject water = Use("Water Bowl", 3, 3);
        Use("Trash", 3, 3);
        Host.Frame();
        Assert.True(water == null);
    }

    [Fact]
    public void AClickOnAPlacedEmptyBowlPutsItBackOnTheCursor()
    {
        Load("PestLvl");
        // Clicking a placed empty bowl must put the same object back into selectedItem. A second
        // click at (5, 3) drops it there and clears the clicked flag.
        GameObject bowl = Use("Food Bowl", 3, 3);
        var toolbar = Find<ToolBar>("Toolbar");
        Host.Click(3, 3);
        Assert.Same(bowl, toolbar.selectedItem);
        Host.Click(5, 3);
        Assert.Same(bowl, At(5, 3));
        Assert.False(toolbar.clicked);
    }

    [Fact]
    public void ACatEatsDrinksAndLeavesFed()
    {
        Load("PestLvl");
        GameObject food = FilledBowl("Food Bowl", "Food Bag", -3, 0);
        GameObject water = FilledBowl("Water Bowl", "Water Bottle", -3, 2);
        CatMovement cat = Cat(-9, -3, 0.5f);
        cat.Odds = 0;
        cat.waterOdds = -1;
        cat.randomInterval = 1000;
        // The cat's three fields are set before the 25 second wait. By its end the cat must be
        // gone and counted fed with score 200, and both bowls must show empty sprites, with the
        // food bowl's MoveUnfilled enabled again.
        Host.Wait(25);
        Assert.True(cat == null);
        Assert.Equal(1, Find<CatCountAndSpawner>("EventManager").catsFed);
        Assert.Equal(200, Find<CleanlinessBar>("Cleanliness Score").Score);
        Assert.Same(GlobalSpriteStorage.emptyFoodBowl, food.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(GlobalSpriteStorage.emptyWaterBowl, water.GetComponent<SpriteRenderer>().sprite);
        Assert.True(food.GetComponent<MoveUnfilled>().enabled);
    }

    [Fact]
    public void AStarvedCatLeavesUnsatisfiedAndIsReplaced()
    {
        Load("PestLvl");
        // This cat is made with 0.1f where the others use 0.5f. After one second its hunger fill
        // must lie between 0.05 and 0.09.
        CatMovement cat = Cat(-9, -3, 0.1f);
        Host.Wait(1);
        Assert.InRange(cat.hungerAndthirst.hungerImage.fillAmount, 0.05f, 0.09f);
        // At 10 seconds the cat must be gone, the score must be -100, and numOfCatsToSpawn must be
        // 3.
        Host.Wait(9);
        Assert.True(cat == null);
        Assert.Equal(-100, Find<CleanlinessBar>("Cleanliness Score").Score);
        Assert.Equal(3, Find<CatCountAndSpawner>("EventManager").numOfCatsToSpawn);
    }

    [Fact]
    public void AHungryWaitingCatTurnsBerserkAndWalksAtThePerson()
    {
        Load("PedestrianMain");
        CatMovement cat = Cat(-9, -3, 0.5f);
        // Hunger is set almost empty, so within 2 seconds the cat must turn berserk with the
        // berserk sprite, and 6 seconds later it must stand within 0.3 of Person.
        cat.hungerAndthirst.hungerImage.fillAmount = 0.01f;
        Host.Wait(2);
        Assert.True(cat.beserkCat.isBeserk);
        Assert.Same(GlobalSpriteStorage.beserkingCat, cat.GetComponent<SpriteRenderer>().sprite);
        Host.Wait(6);
        Assert.True(Vector2.Distance(cat.transform.position, GameObject.Find("Person").transform.position) < 0.3f);
    }

    [Fact]
    public void TheOtherCatScriptWalksToABowlAndABerserkTouchLoses()
    {
        Load("PedestrianMain");
        // The cat is built by hand with a BoxCollider2D, because the Physics2D stub only sees
        // enabled BoxCollider2D components. Hunger and berserk are disabled so that only
        // ChooseDestination sets the target.
        var cat = new GameObject("Test Cat");
        cat.AddComponent<BoxCollider2D>();
        var movement = cat.AddComponent<CatMovementTest>();
        movement.hungerAndthirst = cat.AddComponent<HungerAndThirst>();
        movement.beserkCat = cat.AddComponent<BeserkCat>();
        movement.hungerAndthirst.enabled = movement.beserkCat.enabled = false;
        movement.catAnimator = cat.AddComponent<Animator>();
        movement.aiSetter = cat.AddComponent<Pathfinding.AIDestinationSetter>();
        cat.transform.position = new Vector3(-9, -3, 0);
        FilledBowl("Food Bowl", "Food Bag", -3, -4);
        movement.ChooseDestination();
        Assert.Equal("Left", movement.aiSetter.target.name);
        // Marking the cat berserk and moving it onto Person must, after one frame, show Lose Panel
        // and freeze time.
        movement.beserkCat.isBeserk = true;
        cat.transform.position = GameObject.Find("Person").transform.position;
        Host.Frame();
        Assert.NotNull(GameObject.Find("Lose Panel"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ContaminationLowersBarAndScoreOnceAndTheTextCountsTowardIt()
    {
        Load("CleaningLvl");
        var bar = Find<CleanlinessBar>("Cleanliness Score");
        // CleaningLvl starts at score -300 with the bar at 0.7, to 3 decimal places. A later test
        // pairs score 0 with 0.8.
        Assert.Equal(-300, bar.Score);
        Assert.Equal(0.7f, bar.cleanlinessImage.fillAmount, 3);
        // The text starts at "-5" and counts toward the score over 1.5 seconds, while the score
        // stays at -300, so the contamination is charged only once.
        Assert.Equal("-5", bar.ScoreCount.text);
        Host.Wait(1.5f);
        Assert.Equal(-300, bar.Score);
        Assert.Equal("-300", bar.ScoreCount.text);
    }

    [Fact]
    public void ContaminatedBowlsLeftAloneGetPests()
    {
        Load("CleaningLvl");
        // At picks the food bowl at (-4, 2) and the water bowl at (4, 0). After 10.1 seconds
        // untouched, both must be tagged Pests and the score must fall from -300 to -500.
        GameObject food = At(-4, 2), water = At(4, 0);
        Host.Wait(10.1f);
        Assert.Equal("Pests", food.tag);
        Assert.Equal("Pests", water.tag);
        Assert.Same(GlobalSpriteStorage.FoodBowlWithPests, food.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(-500, Find<CleanlinessBar>("Cleanliness Score").Score);
    }

    [Fact]
    public void EachCleaningToolCleansItsMessForScore()
    {
        Load("CleaningLvl");
        GameObject food = At(-4, 2), poop = At(4, 2), water = At(4, 0);
        var broom = Find<Image>("Broom");
        // A selected tool tints its image (red 0.5), and a click on its mess must restore white.
        Host.Button("Broom");
        Assert.Equal(0.5f, broom.color.r);
        Host.Click(-4, 2);
        Assert.Equal(Color.white, broom.color);
        Host.Button("Scoop");
        Host.Click(4, 2);
        Host.Button("Plunger");
        Host.Click(4, 0);
        // After each tool has cleaned its mess, both bowls are back to their plain tag on layer 0,
        // the poop is destroyed, and the score rises from -300 to 0 with the bar at 0.8.
        Assert.Equal(("FoodBowl", 0), (food.tag, food.layer));
        Assert.False(food.GetComponent<PestAttraction>().pestArrival);
        Assert.True(poop == null);
        Assert.Equal(("WaterBowl", 0), (water.tag, water.layer));
        Assert.Equal(0, Find<CleanlinessBar>("Cleanliness Score").Score);
        Assert.Equal(0.8f, Find<Image>("Cleanliness Score").fillAmount, 3);
        // Pressing Broom twice deselects it. Picking Food Bag while Broom is selected must also
        // clear the tint and CleaningToolSelected.
        Host.Button("Broom");
        Host.Button("Broom");
        Assert.Equal(Color.white, broom.color);
        Host.Button("Broom");
        Host.Button("Food Bag");
        Assert.Equal(Color.white, broom.color);
        Assert.False(Find<Cleaning>("Cleaning Tools").CleaningToolSelected);
    }

    [Fact]
    public void SwapTogglesTheBarAndDropsTheHeldItem()
    {
        Load("PestLvl");
        var toolbar = Find<ToolBar>("Toolbar");
        // The water bowl held on the cursor is kept so it can be checked to compare equal to null
        // after Swap. A second Swap must set the animator's Swap bool back to false.
        Host.Button("Water Bowl");
        GameObject held = toolbar.selectedItem;
        Host.Button("Swap");
        Assert.True(Find<Animator>("Toolbar").GetBool("Swap"));
        Assert.True(held == null);
        Host.Button("Swap");
        Assert.False(Find<Animator>("Toolbar").GetBool("Swap"));
    }

    [Fact]
    public void TheTutorialUnlocksOneButtonAtATimeThenEverything()
    {
        Load("TutorialLvl");
        // Help is opened and 5 seconds pass before Got It. After that, only Food Bowl must be
        // interactable until each use, and a short wait after each use, unlocks the next button.
        Host.Button("Help");
        Host.Wait(5);
        Host.Button("Got It");
        Assert.True(Find<Button>("Food Bowl").interactable);
        Assert.False(Find<Button>("Food Bag").interactable);
        Use("Food Bowl", -3, 0);
        Host.Wait(2.1f);
        Assert.True(Find<Button>("Food Bag").interactable);
        Use("Food Bag", -3, 0);
        Host.Wait(3.1f);
        Use("Water Bowl", 3, 0);
        Host.Wait(2.1f);
        Use("Water Bottle", 3, 0);
        Host.Wait(2.1f);
        // After all four steps every toolbar Button is interactable, interval is 5, and Black
        // Screen is gone. One more second must show "0:01".
        Assert.All(GameObject.Find("Toolbar").GetComponentsInChildren<Button>(), b => Assert.True(b.interactable));
        Assert.Equal(5f, Find<CatCountAndSpawner>("EventManager").interval);
        Assert.Null(GameObject.Find("Black Screen"));
        Host.Wait(1);
        Assert.Equal("0:01", Find<TextMeshProUGUI>("Time").text);
    }

    [Fact]
    public void TheOtherToolbarPlacesFillsAndTrashesDestructibles()
    {
        Load("PestLvl");
        var toolbar = Find<ToolBar>("Toolbar");
        // ToolBarNew is added beside ToolBar and given the same prefabs and Cats parent through
        // one tuple assignment. The crate sits at (6, 3) on the Destructible layer with a
        // BoxCollider2D.
        var other = toolbar.gameObject.AddComponent<ToolBarNew>();
        (other.bowl, other.water, other.foodbag, other.waterbottle, other.trashcan) = (toolbar.bowl, toolbar.water, toolbar.foodbag, toolbar.waterbottle, toolbar.trashcan);
        other.listOfCats = GameObject.Find("Cats");
        var crate = new GameObject("Crate") { layer = LayerMask.NameToLayer("Destructible") };
        crate.AddComponent<BoxCollider2D>();
        crate.transform.position = new Vector3(6, 3, 0);
        other.LoadItem(2);
        Host.Click(3, 3);
        other.LoadItem(0);
        // Loading the same index again must replace the first held item, which must end destroyed.
        // The click at (3, 3) then fills the bowl placed there.
        GameObject firstBag = other.selectedItem;
        other.LoadItem(0);
        Host.Click(3, 3);
        GameObject bowl = At(3, 3);
        Assert.Equal("filledFoodBowls", bowl.tag);
        // The item loaded twice is used first on the crate, which must be destroyed, and then on
        // the filled bowl, which must survive.
        other.LoadItem(4);
        Host.Click(6, 3);
        other.LoadItem(4);
        Host.Click(3, 3);
        Assert.True(crate == null);
        Assert.True(bowl != null);
        Assert.True(firstBag == null);
    }

    [Fact]
    public void TheItemBarPutsItemsOnTheCursorFillsAndDrops()
    {
        Load("PestLvl");
        var toolbar = Find<ToolBar>("Toolbar");
        // The item bar is assembled by hand: ItemBar, OnClickOrder and Switch share one object.
        // The bowl is a clone registered with Host.MakePrefab, with its MoveUnfilled disabled.
        var items = new GameObject("Item Bar");
        var bar = items.AddComponent<ItemBar>();
        var order = items.AddComponent<OnClickOrder>();
        order.itemBar = bar;
        order.switchs = items.AddComponent<Switch>();
        order.switchs.itemBar = bar;
        (bar.bowl, bar.foodbag, bar.listOfCats) = (Object.Instantiate(toolbar.bowl, Vector3.zero, Quaternion.identity), toolbar.foodbag, GameObject.Find("Cats"));
        Host.MakePrefab(bar.bowl).GetComponent<MoveUnfilled>().enabled = false;
        // Each button carries the tag ClickOrder checks, and every button calls the same
        // ClickOrder listener.
        foreach (var (name, tag) in new[] { ("Bowl UI", "CatBowlUI"), ("Food UI", "Food") })
        {
            var button = new GameObject(name) { tag = tag };
            button.AddComponent<Button>().onClick.AddListener(order.ClickOrder);
        }
        Host.Button("Bowl UI");
        Host.Frame();
        Host.Click(3, 3);
        GameObject bowl = At(3, 3);
        Host.Button("Food UI");
        Host.Frame();
        GameObject bag = bar.selectedItem;
        // Pressing Food UI again while the bag is held must keep the bag. A click on empty ground
        // at (6, 3) must log no NullReferenceException, and a click on the bowl fills it.
        Host.Button("Food UI");
        Assert.True(bag != null);
        Assert.DoesNotContain("NullReferenceException", Log(() => Host.Click(6, 3)));
        Host.Click(3, 3);
        Assert.Equal("filledFoodBowls", bowl.tag);
        Host.Button("Bowl UI");
        Host.Frame();
        GameObject held = bar.selectedItem;
        // Pressing Food UI while a bowl is held must destroy the held bowl.
        Host.Button("Food UI");
        Assert.True(held == null);
    }
}
