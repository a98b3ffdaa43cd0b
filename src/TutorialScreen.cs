/*
 * Shows the tutorial step found by the TTID focus argument. It marks the step's locked-out
 * tutorials as known, then sets up the overlay, fade, hand and shadow. It can also place a trigger
 * collider over a named button; tapping that trigger closes the tutorial and forwards OnClick to
 * the real button. CheckForTutorial opens a step once per key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialScreen : ScreenComponent {
	public static bool IsShowing { get; private set; }
	public GameObject Hand;
	public GameObject Shadow;
	public GameObject Fade;
	
	public GameObject TempButton;
	public GameObject ButtonCopy;
	public List<GameObject> Tutorials = new List<GameObject>();
	
	public override void OnFocus(IDictionary args) {
		Console.Log(args["TTID"].ToString());
		VisualStuff.TutorialStage Details = VisualStuff.TutorialStageLookup[args["TTID"].ToString()];
		if(Details.LockOutTutorials != null && Details.LockOutTutorials.Count > 0) {
			for(int i = 0; i < Details.LockOutTutorials.Count; i++)
				Defines.KnownTutorials.Add(Details.LockOutTutorials[i]);
			CloudAndPrefs.MarkForSave = true;
		}
		clickCd = Details.ClickCD;
		if(TempButton) {
			GameObject.Destroy(TempButton);
		}
		if(Details.CopyButton != string.Empty) {
			ButtonCopy = GameObject.Find(Details.CopyButton);
			if(!ButtonCopy) {
				Console.LogError("Unable to find gameobject at location:"+Details.CopyButton);
				// If the named button is missing, a plain tap on the screen dismisses the tutorial
				// instead.
				AllowClick = true;
			} else {
				AllowClick = false;
				BoxCollider copy = NGUITools.AddChild<BoxCollider>(this.gameObject);
				TempButton = copy.gameObject;
				MatchButton();
				BoxCollider sample = ButtonCopy.GetComponent<Collider>() as BoxCollider;
				copy.isTrigger = true;
				copy.center = sample.center;
				copy.size = sample.size;
				
				// Removes the tutorial first, then sends OnClick to the real button without
				// requiring a receiver.
				NotifyEvents.Create(TempButton,string.Empty).OnClickEvent = () => {
					ScreenManager.RemoveScreen(this.gameObject,null,true);
					ButtonCopy.SendMessage("OnClick",null,SendMessageOptions.DontRequireReceiver);					
				};
			}
		} else {
			AllowClick = true;
		}
		for(int i = 0; i < Tutorials.Count; i++) {
			Tutorials[i].SetActive(i == Details.OverlayID);
		}
		Fade.SetActive(!Details.TurnOffFadeFade);
		bool UsedHand = false;
		if(Details.HandAnim != string.Empty) {
			Hand.SetActive(true);
			Hand.GetComponent<Animation>().Play(Details.HandAnim);
			UsedHand = true;
		} 
		// Vector3.back means the step sets no hand position.
		if(Details.HandPos != Vector3.back) {
			Vector3 p = Vector3.zero;
			Console.Log(Details.Anchor);
			if(Details.Anchor != VisualStuff.TutStageAnchor.Game) {
				// Shifts the anchor value down by one to get a UIAnchor side, and a negative
				// result becomes 8. For example, anchor 3 gives side 2.
				int side = (int)Details.Anchor-1;
				if(side < 0)
					side = 8;
				p = UIAnchor.GetAnchorOffset((UIAnchor.Side)side,UICamera.mainCamera.pixelRect);
				// Gives the screen point this object's depth so the world point lands in its
				// plane. HandPos is then scaled by the root's scale.
				p.z = UICamera.mainCamera.WorldToScreenPoint(this.transform.position).z;
				p = UICamera.mainCamera.ScreenToWorldPoint(p);
				p.x += (Details.HandPos.x * this.transform.root.localScale.x);
				p.y += (Details.HandPos.y * this.transform.root.localScale.y);
			} else {
				// For the Game anchor, HandPos is a game-world point projected through the game
				// camera into the UI camera.
				p = ScreenManager.MainUICamera.GetComponent<Camera>().ScreenToWorldPoint(Initalizer.MainGameCamera.WorldToScreenPoint(Details.HandPos));
				p.z = this.transform.position.z;
			}
			Hand.SetActive(true);
			Hand.transform.parent.position = p;
			Hand.transform.parent.localEulerAngles = Details.HandRotation;
			Hand.transform.parent.localScale = Details.HandScale;
			UsedHand = true;
		}
		if(!UsedHand) {
			Hand.SetActive(false);
		}
		if(Details.ShadowAnim != string.Empty) {
			Shadow.SetActive(true);
			Shadow.GetComponent<Animation>().Play(Details.ShadowAnim);
		} else {
			Shadow.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the copied button's world scale by multiplying up its parents, then divides by each
	/// scale from this object's parent upward. For example, a world scale of 2 with one ancestor at
	/// 0.5 gives 4. The local z is then set to -1.
	/// </summary>
	void MatchButton() {
		Vector3 local = ButtonCopy.transform.localScale;
		Transform tr = ButtonCopy.transform.parent;
		while(tr != null) {
			local = Vector3.Scale(local,tr.localScale);
			tr = tr.parent;
		}
		Stack<Vector3> scales = new Stack<Vector3>();
		tr = this.transform.parent;
		Vector3 temp = Vector3.zero;
		while(tr != null) {
			temp = tr.localScale;
			temp.x = 1/temp.x;
			temp.y = 1/temp.y;
			temp.z = 1/temp.z;
			scales.Push(temp);
			tr = tr.parent;
		}
		while(scales.Count > 0) {
			local = Vector3.Scale(local,scales.Pop());
		}
		TempButton.transform.localScale = local;
		TempButton.transform.position = ButtonCopy.transform.position;
		TempButton.transform.localPosition = new Vector3(TempButton.transform.localPosition.x,TempButton.transform.localPosition.y,-1);
	}
	
	void OnEnable() {
		IsShowing = true;
	}
	
	void OnDisable() {
		IsShowing = false;
	}
	
	/// <summary>
	/// Seconds during which clicks are ignored. The value comes from the step's ClickCD and is
	/// counted down in OnUpdate.
	/// </summary>
	private float clickCd = 0;
	public bool AllowClick = false;
	public override void Clicked () {
		if(clickCd > 0)
			return;
		if(AllowClick) {
			ScreenManager.RemoveScreen(this.gameObject,null,true);
		}
	}
	
	public override void OnUpdate () {
		if(clickCd > 0) {
			clickCd -= Time.deltaTime;
		}
		if(TempButton != null) {
			MatchButton();
		}
	}
	
	//Static Functions
	public static bool CheckForTut(string key) {
		// True while the key has not been seen yet.
		return (!Defines.KnownTutorials.Contains(key));
	}
	
	public static void CheckForTutorial(string Key,int ID) {
		// The key is recorded before the screen opens, so a repeat call with the same key does
		// nothing.
		if(!Defines.KnownTutorials.Contains(Key)) {
			Defines.KnownTutorials.Add(Key);
			CloudAndPrefs.MarkForSave = true;
			ScreenManager.AddScreen("Tutorial",new Hashtable() {{"TTID",ID}},null);
		}
	}
}
