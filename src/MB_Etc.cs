/*
 * Tracks whether a rate-me prompt should be shown and mirrors two flags in PlayerPrefs, which the
 * static constructor reads when the class is first used. After LockRating, MarkShowRateMeTrue does
 * nothing, while AskForReview clears any pending prompt.
 */
using UnityEngine;

////////////////////////////////
// Main Calss
public class MB_Etc
{
    public static bool ShowRateMe { get; private set; }
    static string Title = "Enjoying Jiggle Watts?";
    static string Message = "Take a second and rate our game.\nThanks!";
    static string IOsAppId = "YOUR_IOS_APP_ID";

    static bool AlreadyRated = false;

    static MB_Etc()
    {
        ShowRateMe = (PlayerPrefs.GetInt("MB_ETC-ShowRateMe", 0) == 1);
        AlreadyRated = (PlayerPrefs.GetInt("MB_ETC-AlreadyRated", 0) == 1);
    }
	
    public static void LockRating()
    {
        AlreadyRated = true;
        PlayerPrefs.SetInt("MB_ETC-AlreadyRated", 1);
    }

    public static void MarkShowRateMeTrue()
    {
        if (AlreadyRated)
        {
            return;
        }

		ShowRateMe = true;
        PlayerPrefs.SetInt("MB_ETC-ShowRateMe", 1);
    }

    public static void AskForReview()
    {
        // Only clears the flag in memory and in PlayerPrefs; nothing here opens a review screen.
        ShowRateMe = false;
        PlayerPrefs.SetInt("MB_ETC-ShowRateMe", 0);
    }
}
// Main Calss
////////////////////////////////


////////////////////////////////
