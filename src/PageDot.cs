using UnityEngine;

/// <summary>
/// One dot of the level map's page row (prefab Defaults/LevelSelectPrefabs/pageDot). LevelMenu
/// makes one per page, named by the page's number, and LevelSelectSwipe lights the dot of the page
/// in view.
/// </summary>
public class PageDot : MonoBehaviour
{
    /// <summary>
    /// The lit look of the dot, shown only while its page is in view.
    /// </summary>
    public GameObject Current;

    public void SetCurrent(bool current)
    {
        Current.SetActive(current);
    }
}
