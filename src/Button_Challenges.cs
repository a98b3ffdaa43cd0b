/*
 * Drives one challenge icon. On the first update after the icon is enabled, it selects the first
 * icon in the shared icon list whose challenge score is 0. A click selects this icon instead and
 * shows the play button unless the play or unlock button is already up. CheckForCompletion locks
 * the icon for a score of 1, and the turnOff flag then holds its collider off.
 */
using UnityEngine;

public class Button_Challenges : ScreenComponent {

	public UISprite indicator;
	public GameObject spinner;
	public GameObject holder;
	public GameObject inactive;
	
	public ToolTip TP;
	public LoadChallengeIcons parent;
	public string challengeName = string.Empty;

	private bool idle;
	private bool selected;
	
	void OnEnable() {
		selected = false;
		idle = false;
		idleSuffix = name.Replace("C",string.Empty);
	}
	private string idleSuffix;
	public override void OnUpdate () {
		if(!selected) {
			selected = true;
			SetSelected();
		}
		if(!GetComponent<Animation>().isPlaying && idle == true){
			idle = false;
			if(Defines.GetChallengeScore(int.Parse(challengeName)) == 0)
				holder.GetComponent<Animation>().Play("BoostIdle"+idleSuffix);
		}
		// Turns the collider back off on every update while turnOff is set, so any re-enabling
		// does not last.
		if(GetComponent<Collider>().enabled && turnOff == true)
			GetComponent<Collider>().enabled = false;
	}
	
	private void SetSelected() {
		// Stops at the first icon in list order with a score of 0. If no icon has a score of 0,
		// nothing is selected.
		foreach(Button_Challenges icon in LoadChallengeIcons.Icons) {
			if(Defines.GetChallengeScore(int.Parse(icon.challengeName)) == 0) {
				parent.Select(icon);
				if(!parent.playbutton.activeSelf && !parent.unlockButton.activeSelf)
					parent.playbutton.SetActive(true);
				ChallengeGizmos.Instance.ChangeToGizmos();
				break;
			}
		}
	}
	
	public override void Clicked () {
		parent.Select(this);
		if(!parent.playbutton.activeSelf && !parent.unlockButton.activeSelf)
			parent.playbutton.SetActive(true);
		ChallengeGizmos.Instance.ChangeToGizmos();
	}
	
	private bool turnOff;
	public void CheckForCompletion(int level) {
		if(Defines.GetChallengeScore(level) == 1) {
			GetComponent<Collider>().enabled = false;
			spinner.GetComponent<Animation>().Stop();
			spinner.SetActive(false);
			inactive.SetActive(true);
			turnOff = true;
		} else { 
			GetComponent<Collider>().enabled = true;
			turnOff = false;
		}
	}
}
