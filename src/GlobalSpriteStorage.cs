/*
 * The game's shared sprites and cleaning-effect prefabs, each loaded once from Resources under its
 * own name.
 */
using UnityEngine;

public static class GlobalSpriteStorage
{
    public static Sprite FoodBowlWithPests = Resources.Load<Sprite>("FoodBowlWithPests");
    public static Sprite fullFoodBowl = Resources.Load<Sprite>("fullFoodBowl");
    public static Sprite fullWaterBowl = Resources.Load<Sprite>("fullWaterBowl");
    public static Sprite emptyFoodBowl = Resources.Load<Sprite>("emptyFoodBowl");
    public static Sprite emptyWaterBowl = Resources.Load<Sprite>("emptyWaterBowl");
    public static Sprite halfEmptyWaterBowl = Resources.Load<Sprite>("halfEmptyWaterBowl");
    public static Sprite contaminatedFoodBowl = Resources.Load<Sprite>("contaminatedFoodBowl");
    public static Sprite beserkingCat = Resources.Load<Sprite>("beserkingCat");

    public static GameObject Broom = Resources.Load<GameObject>("Broom");
    public static GameObject BroomPoop = Resources.Load<GameObject>("BroomPoop");
    public static GameObject Drain = Resources.Load<GameObject>("Drain");
}
