/*
 * Registers a level-select page in LevelSelect.PageNumbers under a number parsed from the object
 * name. Chapter pages also register their levels panel and animation. SetActive turns all child
 * widgets, including inactive ones, and the optional Extras object on or off together.
 */
using UnityEngine;

public class Chapters : MonoBehaviour 
{
    public UIWidget[] Widgets = new UIWidget[0];
    public Transform Levels;
    public Animation chapterAnimations;
    public GameObject Extras;
    int page;
    bool LastActive = true;
	// Use this for initialization
	void Awake()
    {
        Widgets = GetComponentsInChildren<UIWidget>(true);
        if (Gridv2.Grid.FastStartsWith(name, "Chapter"))//if its a level
        {
            string number = name.Replace("Chapter", string.Empty);
            // For example, "Chapter2" becomes page 2.
            page = int.Parse(number);
            LevelSelect.chapterToPanel.Add(page, Levels.GetComponent<UIPanel>());
            LevelSelect.chapterToAnimation.Add(page, chapterAnimations);
        }
        else if (Gridv2.Grid.FastStartsWith(name, "MainMenu"))
        {
            string number = name.Replace("MainMenu", string.Empty);
            page = int.Parse(number);
        }
        // A name with neither prefix leaves page at 0 and registers as page 0, and a duplicate
        // number throws.
        LevelSelect.PageNumbers.Add(page, this);
    }

    public void SetActive(bool active)
    {
        // LastActive starts true, so a first SetActive(true) does nothing; widgets are touched
        // only when the state changes.
        if (LastActive != active)
        {
            for (int i = 0; i < Widgets.Length; i++)
            {
                Widgets[i].enabled = active;
            }
            if (Extras)
            {
                Extras.SetActive(active);
            }
        }
        LastActive = active;
    }
}
