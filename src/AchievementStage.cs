/*
 * Plain data for one stage; CollectBonusItemIndex starts at -1.
 */
using UnityEngine;
public class AchievementStage
{
    public int threshHold;
    public LoadPassive PassiveBonus;
    public string RewardDescription;
    public int CollectBonusItemIndex = -1;
}
