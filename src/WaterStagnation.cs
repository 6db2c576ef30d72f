/*
 * A water bowl's pest attraction: stagnant water draws pests as a contaminated food bowl does.
 */
public class WaterStagnation : PestAttraction
{
}
