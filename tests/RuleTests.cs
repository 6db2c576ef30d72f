// The rules the jobs rest on: gating, a cat's choice of bowl, the odds, cleaning, trash and placing.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Every test starts from Play.Load, which resets the time scale and seeds Random with 1, so spawns
/// and odds repeat from run to run.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Builds a bare box collider on the "Obstacle" layer at (x, y), which the tests use to block
    /// one side of a bowl.
    /// </summary>
    static GameObject Wall(float x, float y)
    {
        var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Obstacle") };
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(x, y, 0);
        return wall;
    }

    /// <summary>
    /// Tests compare this with Assert.Same against GlobalSpriteStorage fields, so a match means the
    /// very same sprite object.
    /// </summary>
    static Sprite SpriteOf(GameObject g)
    {
        return g.GetComponent<SpriteRenderer>().sprite;
    }

    [Fact]
    public void LevelsNeedTwoStarsAndAnUnknownIdIsLogged()
    {
        Load("MainMenu");
        // Stars2 is 1, short of the two stars the test name asks for, so pressing Pests must leave
        // MainMenu active; the finally deletes the file so later tests never read it.
        File.WriteAllText("PlayerPrefs.txt", "Stars2=1\nStars9=2\n");
        try
        {
            Host.Button("Pests");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            // Log captures Console.Out, so the unknown ID is checked through the text ToGameLevel
            // writes there.
            Assert.Contains("Unknown level ID: 9", Log(() => Find<LevelManagerAndTutorial>("Main Menu").ToGameLevel(9)));
        }
        finally
        {
            File.Delete("PlayerPrefs.txt");
        }
    }

    [Fact]
    public void ACatTakesTheNearestFreeBowlFromItsNearerSide()
    {
        Load("PestLvl");
        // With the cat at x = -9, the bowl at -6 is 3 away and the one at 4 is 13 away.
        GameObject near = FilledBowl("Food Bowl", "Food Bag", -6, 0);
        GameObject far = FilledBowl("Food Bowl", "Food Bag", 4, 0);
        CatMovement first = Cat(-9, -3, 0.5f);
        Assert.Equal(("Left", near), (first.destination.name, first.destination.parent.gameObject));
        // The "selected" layer marks the bowl as taken, so the second cat at the same spot passes
        // it over for the far bowl.
        Assert.Equal(LayerMask.NameToLayer("selected"), near.layer);
        CatMovement second = Cat(-9, -3, 0.5f);
        Assert.Equal(("Left", far), (second.destination.name, second.destination.parent.gameObject));
    }

    [Fact]
    public void ACatWaitsWithoutABowlAndGoesRoundOrGivesUpWhenASideIsBlocked()
    {
        Load("PestLvl");
        CatMovement cat = Cat(-9, 2, 0.5f);
        Assert.Null(cat.destination);
        Assert.True(cat.hungerAndthirst.starveAndThirst);
        // This wall at -4 lies between the cat at -9 and the bowl's left side at -3, so the cat is
        // sent to "Right".
        Wall(-4, 2);
        GameObject bowl = FilledBowl("Food Bowl", "Food Bag", -3, 2);
        Assert.Equal("Right", cat.aiSetter.target.name);
        Wall(-2, 2);
        // Resetting the layer makes the bowl free again before ChooseDestination runs with both
        // sides blocked.
        bowl.layer = 0;
        cat.ChooseDestination();
        Assert.True(cat.hungerAndthirst.starveAndThirst);
        Assert.Null(cat.aiSetter.target);
        Assert.False(cat.LocationSecured);
        // Giving up leaves the bowl's layer at 0, so it is not held as selected.
        Assert.Equal(0, bowl.layer);
    }

    [Fact]
    public void OddsContaminateTheFoodBowlAndWaterOddsLeaveItHalfFullThenEmpty()
    {
        Load("PestLvl");
        GameObject food = FilledBowl("Food Bowl", "Food Bag", -3, 0);
        GameObject water = FilledBowl("Water Bowl", "Water Bottle", -3, 2);
        CatMovement first = Cat(-4.5f, 0.5f, 0.5f);
        // Odds and waterOdds are set after spawning; after the 10-second wait these values leave
        // the food bowl contaminated and the water bowl half full.
        first.Odds = 1;
        first.waterOdds = 5;
        Host.Wait(10);
        Assert.Equal(LayerMask.NameToLayer("Contamination"), food.layer);
        Assert.Same(GlobalSpriteStorage.contaminatedFoodBowl, SpriteOf(food));
        Assert.True(food.GetComponent<PestAttraction>().pestArrival);
        Assert.Same(GlobalSpriteStorage.halfEmptyWaterBowl, SpriteOf(water));
        Assert.Equal("filledWaterBowls", water.tag);
        // A second drink takes the water bowl from half full to empty, which also enables
        // MoveUnfilled.
        CatMovement second = Cat(-4, 3, 0.5f);
        second.waterOdds = 5;
        Host.Wait(5);
        Assert.Same(GlobalSpriteStorage.emptyWaterBowl, SpriteOf(water));
        Assert.True(water.GetComponent<MoveUnfilled>().enabled);
    }

    [Fact]
    public void CleaningToolsRefuseTheWrongMessAndPests()
    {
        Load("CleaningLvl");
        // These points hit objects the scene already holds, a dirty food bowl and poop.
        GameObject food = At(-4, 2), poop = At(4, 2);
        Host.Button("Broom");
        Host.Click(4, 2);
        Host.Frame();
        Assert.True(poop != null);
        Assert.False(Find<Cleaning>("Cleaning Tools").CleaningToolSelected);
        Host.Button("Scoop");
        Host.Click(-4, 2);
        Assert.Equal(LayerMask.NameToLayer("Contamination"), food.layer);
        // After 10.1 seconds the contaminated bowl carries the "Pests" tag, and sweeping it costs
        // 500 points.
        Host.Wait(10.1f);
        Host.Button("Broom");
        Host.Click(-4, 2);
        Assert.Equal("Pests", food.tag);
        Assert.Equal(-500, Find<CleanlinessBar>("Cleanliness Score").Score);
    }

    [Fact]
    public void TrashLeavesTakenUncleanedAndObstacleThingsButRemovesPestsForScore()
    {
        Load("CleaningLvl");
        GameObject dirty = At(-4, 2), table = At(0, -2);
        var toolbar = Find<ToolBar>("Toolbar");
        GameObject bowl = FilledBowl("Food Bowl", "Food Bag", 3, 3);
        Cat(6, 3, 0.5f);
        Use("Trash", 3, 3);
        Host.Click(-4, 2);
        Host.Frame();
        // Unity's == makes destroyed objects equal null, so these checks confirm the bowl and
        // dirty bowl were not removed.
        Assert.True(bowl != null && dirty != null);
        Assert.True(toolbar.clicked);
        // Clicking the table ends the trash selection without removing the table.
        Host.Click(0, -2);
        Host.Frame();
        Assert.True(table != null);
        Assert.False(toolbar.clicked);
        Host.Wait(10.1f);
        var bar = Find<CleanlinessBar>("Cleanliness Score");
        int before = bar.Score;
        Use("Trash", -4, 2);
        Host.Frame();
        Assert.True(dirty == null);
        // Trashing the pests adds 100 to the score.
        Assert.Equal(before + 100, bar.Score);
    }

    [Fact]
    public void BowlsGoOnFreeSpaceAndFillersFillOnlyTheirOwnCleanBowl()
    {
        Load("CleaningLvl");
        var toolbar = Find<ToolBar>("Toolbar");
        // The table at (0, -2) is not free space, so the bowl stays in hand until the click at (3,
        // 3).
        Use("Food Bowl", 0, -2);
        Assert.True(toolbar.clicked);
        Host.Click(3, 3);
        GameObject bowl = At(3, 3);
        Assert.False(toolbar.clicked);
        // A water bottle on a food bowl leaves its tag unchanged.
        Use("Water Bottle", 3, 3);
        Assert.Equal("FoodBowl", bowl.tag);
        Use("Food Bag", -4, 2);
        Assert.Same(GlobalSpriteStorage.contaminatedFoodBowl, SpriteOf(At(-4, 2)));
    }

    [Fact]
    public void SlidesStopAtTheirEnds()
    {
        Load("MainMenu");
        Host.Button("How To Play");
        Host.Frame();
        var slides = Find<NavigateTutorial>("How To Play Panel");
        // Back on the first slide stays there, and three Next calls from slide 1 stop at slide 3.
        slides.Back();
        Assert.Equal("Slide 1", slides.TutorialDisplay.sprite.name);
        slides.Next();
        slides.Next();
        slides.Next();
        Assert.Equal("Slide 3", slides.TutorialDisplay.sprite.name);
    }
}
