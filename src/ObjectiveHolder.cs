/*
 * Fills an objective display each time it is enabled: old icons are destroyed, then it shows
 * either the daily challenge's condition icon, description and reward icon, or the level's
 * last-challenge icon and win-condition description.
 */
using UnityEngine;

public class ObjectiveHolder : MonoBehaviour {
    GameObject Icon;
    GameObject RewardIcon;
    public Transform IconPosition;
    public Transform RewardPosition;
    public UILabel Description;

    public ConditionStatus LabelType;

    public GameObject holder;

    void OnEnable()
    {
        Set();
    }

    public void Set()
    {
        if (Icon)
        {
            Destroy(Icon);
        }
        if (RewardIcon)
        {
            Destroy(RewardIcon);
        }
        if (LabelType == ConditionStatus.DailyChallenge)
        {
            if (holder)
            {
                
                // The daily challenge block shows only in free mode while the challenge isn't
                // complete; otherwise the holder is hidden.
                if(!Spawner.dcComplete && Spawner.IsFreeMode)
                {
                    holder.SetActive(true);

                    ICondition con;
                    // When the spawner's seed differs from the manager's seed, the spawner's own
                    // condition is shown; the manager's temporary condition is used only when they
                    // match.
                    if (Spawner.currentSeed != DailyChallengeMAnager.Seed)
                        con = Spawner.currentCond;
                    else
                        con = DailyChallengeMAnager.GetTempCondition(false);

                    Icon = ButtonCatalog.Get(IconPosition, con.IconName);
                    Description.text = con.GetVisualStatus(LabelType);

                    if(RewardPosition)
                        RewardIcon = ButtonCatalog.Get(RewardPosition, DailyChallengeMAnager.GetButtonNameForReward());
                }
                else
                {
                    holder.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Icon = LevelParser.ButtonForChallenge(IconPosition, "Last");
            // With no win condition the description keeps whatever text it already had.
            if (Spawner.GameConditions.WC != null)
            {
                Description.text = Spawner.GameConditions.WC.GetVisualStatus(LabelType);
            }
        }
    }
}
