/*
 * Lets an animation event replace the text shown on the assigned label.
 */
using UnityEngine;

public class AnimationEventSwapTooltipText : MonoBehaviour {
	public UILabel Text;
	public int index;
	public int[] Tooltips = new int[0];
	
	private string DefaultText = string.Empty;
	
	public void SetTextState(string s) {
		Text.text = s;	
	}
}
