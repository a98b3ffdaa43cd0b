/*
 * Runs tutorial prompts chosen by the focus state. State 1 shows a drag hand and waits for enough
 * sideways dragging; state 11 shows a slam hand and waits for a downward swipe; other states close
 * on a click. For states 1 and 11, it spawns the hand on layer 4 along with a copy of the main
 * game camera that renders only that layer. Spawned objects are destroyed when the prompt ends or
 * is refocused, and gestures count only while this is the top screen.
 */
using EnumExtensions;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutorialHelper : ScreenComponent {	
	int state = 0;
	private List<GameObject> Spawned = new List<GameObject>();	
	void Start () {
		DragRecognizer DR = GetComponent<DragRecognizer>();
		DR.OnGesture += OnDragRec;
		
		SwipeRecognizer SR = GetComponent<SwipeRecognizer>();
		SR.OnGesture += OnSwipeRec;
	}
	/// <summary>
	/// Seconds left before drags count in state 1. It is set to 3.5 on focus and counted down in
	/// Update, which re-allows swiping once it expires.
	/// </summary>
	private float CD = 0;
	public override void OnFocus(IDictionary args) {
		state = (int)args["state"];
		foreach(GameObject G in Spawned) {
			GameObject.Destroy(G);	
		}
		switch(state) {
			case 0:
				break;
			case 1:
				GameObject P = MuckBuddieParticles.GetParticle("TutorialHand",Color.white,new Vector3(2,4,1),-1);
				NGUITools.SetLayer(P,4);
				P.transform.localScale = Vector3.one *1f;
				for(int i = 0; i < P.transform.childCount; i++) {
					Transform T = P.transform.GetChild(i);
					if(T.name == "TutHand")
						T.GetComponent<Animation>().Play("HandDrag");
					else if(T.name == "GhostWatt")
						T.GetComponent<Animation>().Play("GhostDrag");
				}
				CD = 3.5f;
				amount = 0;
				Spawned.Add(P);
				
				GameObject cameraCopy = UnityEngine.Object.Instantiate(Initalizer.MainGameCamera.gameObject);
				Console.Log(cameraCopy.transform.localPosition +":"+ cameraCopy.transform.position +":"+ Initalizer.MainGameCamera.transform.position,Initalizer.MainGameCamera);
				UnityEngine.Camera cam = cameraCopy.GetComponent<UnityEngine.Camera>();
				cam.clearFlags = CameraClearFlags.Depth;
				cam.depth = 1;
				// The copy renders only layer 4, where the hand was placed. It clears only depth,
				// so the game image underneath stays visible.
				cam.cullingMask = (1 << 4);
				Spawned.Add(cam.gameObject);				
				break;
			case 2:
				
				break;
			case 11:
				P = MuckBuddieParticles.GetParticle("TutorialHand",Color.white,new Vector3(3,9,1),-1);
				NGUITools.SetLayer(P,4);
				P.transform.localScale = Vector3.one *1f;
				for(int i = 0; i < P.transform.childCount; i++) {
					Transform T = P.transform.GetChild(i);
					if(T.name == "TutHand")
						T.GetComponent<Animation>().Play("HandSlam");
					else if(T.name == "GhostWatt")
						T.GetComponent<Animation>().Play("GhostSlam");
				}
				Spawned.Add(P);
				
				cameraCopy = UnityEngine.Object.Instantiate(Initalizer.MainGameCamera.gameObject);
				Console.Log(cameraCopy.transform.localPosition +":"+ cameraCopy.transform.position +":"+ Initalizer.MainGameCamera.transform.position,Initalizer.MainGameCamera);
				cam = cameraCopy.GetComponent<UnityEngine.Camera>();
				cam.clearFlags = CameraClearFlags.Depth;
				cam.depth = 1;
				cam.cullingMask = (1 << 4);
				Spawned.Add(cam.gameObject);				
				break;	
		}
		base.OnFocus(args);
	}
	
	public override void Clicked () {
		if(state == 1 || state == 11)
			return;
		if(ScreenManager.TopScreenName != "TutorialHelper")
			return;
		ScreenManager.RemoveScreen(this.gameObject,null,false);
		foreach(GameObject G in Spawned) {
			GameObject.Destroy(G);	
		}		
		base.Clicked();
	}
	private float amount;
	private void OnDragRec(DragGesture gesture) {
		if(state != 1)
			return;
		if(ScreenManager.TopScreenName != "TutorialHelper")
			return;
		if(CD > 0)
			return;
		
		// Vertical movement is zeroed before the gesture is forwarded to the input plane, so the
		// drag only moves sideways.
		gesture.DeltaMove = new Vector2(gesture.DeltaMove.x,0);
		Vector2 change = gesture.DeltaMove;
		InputPlane.Instance.OnDragRec(gesture);
		// Converts pixels to input plane units and applies sensitivity. For example, a 540-pixel
		// drag on a 1080-wide screen, with width 6 and sensitivity 1, adds 3, which reaches the
		// threshold of 1.
		change.x /= Screen.width;
		change.x *= InputPlane.width;	
		change.x *= VisualStuff.HSensitivity;
		amount += Mathf.Abs(change.x);
		if(amount < 1)
			return;
		
		foreach(GameObject g in Spawned) {
			GameObject.Destroy(g);	
		}
		ScreenManager.RemoveScreen(this.gameObject,null,false);
	}
	
	private void OnSwipeRec(SwipeGesture gesture) {
		if(state != 11)
			return;
		if(ScreenManager.TopScreenName != "TutorialHelper")
			return;
		// Only a downward swipe counts. It allows slams and performs one before closing.
		if(gesture.Direction.Has(FingerGestures.SwipeDirection.Down)) {
			InputPlane.allowSlams = true;
			InputPlane.Slam();
			foreach(GameObject g in Spawned) {
				GameObject.Destroy(g);	
			}
			ScreenManager.RemoveScreen(this.gameObject,null,false);
		}
	}
	
	void Update() {
		if(CD > 0) {
			CD -= Time.deltaTime;
			if(CD <= 0)  {
				InputPlane.AllowSwipe = true;
			}
		}
	}
}
