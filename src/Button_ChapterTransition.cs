/*
 * Moves the visible level-select chapter forward or back, depending on whether the object is named
 * "Forward" or "Back". The chapter stays within 0 through 8, and the transition animation plays
 * only when the chapter actually changes.
 */
using UnityEngine;

public class Button_ChapterTransition : ScreenComponent {
	public override void Clicked ()
	{
		LevelSelectSwipe.FindVisibleChapter();
		if(this.name == "Forward") {
			if(LevelSelect.CurrentVisibleChapter < 8) {
				LevelSelect.CurrentVisibleChapter += 1;
				LevelSelect.Instance.GetComponent<Animation>().Play("ChapterTransition");
			}
		} else if(this.name == "Back") {
			if(0 < LevelSelect.CurrentVisibleChapter) {
				LevelSelect.CurrentVisibleChapter -= 1;
				LevelSelect.Instance.GetComponent<Animation>().Play("ChapterTransition");
			}
		}
	}
}
