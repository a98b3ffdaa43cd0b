using UnityEngine;

/// <summary>
/// The tally's "collect the daily challenge reward" element.
/// </summary>
public class Tally_DailyChallengeCollect : MonoBehaviour
{
    /// <summary>
    /// Set once the reward has been collected through the brag screen (DC_Reward): the element
    /// then hides, so the reward is not offered again.
    /// </summary>
    public static bool disable;

    private void Update()
    {
        if (disable)
        {
            gameObject.SetActive(false);
        }
    }
}
