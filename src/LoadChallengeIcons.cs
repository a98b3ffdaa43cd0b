using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The challenge tab of the gate screen. Each focus lists the challenges of the player's chapter
/// (levels chapter * 1000 + 1, + 2, ... for as long as the level data has them) as copies of
/// Template named "C1", "C2", ..., marks the finished ones, and shows the unlock button instead of
/// the play button once all are finished. The icons select the first unfinished one themselves.
/// </summary>
public class LoadChallengeIcons : ScreenComponent
{
    /// <summary>
    /// The challenge levels of each chapter listed so far.
    /// </summary>
    public static Dictionary<int, IEnumerable<string>> chapterChallenges = new Dictionary<int, IEnumerable<string>>();

    public static IEnumerable<Button_Challenges> Icons = new List<Button_Challenges>();

    public static Button_Challenges CurrentSelection;

    /// <summary>
    /// Raised when every challenge of the chapter is finished; ChallengeGizmos then shows its
    /// Complete panel.
    /// </summary>
    public static bool challengesComplete;

    /// <summary>
    /// An inactive icon beside which the copies are placed, Spacing apart on x.
    /// </summary>
    public Button_Challenges Template;

    public float Spacing = 100f;

    public GameObject playbutton;

    public GameObject unlockButton;

    public override void OnFocus(IDictionary args)
    {
        foreach (Button_Challenges old in Icons)
        {
            if (old)
            {
                Destroy(old.gameObject);
            }
        }
        int chapter = Defines.CurrentChapter;
        List<string> names = new List<string>();
        for (int n = 1; LevelParser.LoadLevelInfo((chapter * 1000 + n).ToString(), true) == string.Empty; n++)
        {
            names.Add((chapter * 1000 + n).ToString());
        }
        chapterChallenges[chapter] = names;

        List<Button_Challenges> icons = new List<Button_Challenges>();
        // A chapter without challenge levels never offers the unlock.
        bool allDone = names.Count > 0;
        for (int i = 0; i < names.Count; i++)
        {
            Button_Challenges icon = NGUITools.AddChild(Template.transform.parent.gameObject, Template.gameObject).GetComponent<Button_Challenges>();
            icon.name = "C" + (i + 1);
            icon.transform.localPosition = Template.transform.localPosition + new Vector3(Spacing * i, 0f, 0f);
            icon.challengeName = names[i];
            icon.parent = this;
            icon.gameObject.SetActive(true);
            icon.CheckForCompletion(int.Parse(names[i]));
            allDone &= Defines.GetChallengeScore(int.Parse(names[i])) == 1;
            icons.Add(icon);
        }
        Icons = icons;
        CurrentSelection = null;
        challengesComplete = allDone;
        playbutton.SetActive(false);
        unlockButton.SetActive(allDone);
    }

    /// <summary>
    /// Makes c the challenge that the play button starts, and marks it.
    /// </summary>
    public void Select(Button_Challenges c)
    {
        CurrentSelection = c;
        foreach (Button_Challenges icon in Icons)
        {
            icon.indicator.enabled = icon == c;
        }
    }
}
