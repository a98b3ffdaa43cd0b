/*
 * Shows a message popup. OnFocus takes Message, ButtonText and an optional Callback, sizes the
 * background to the printed text and puts the close button below it. Closing runs the callback,
 * then removes the screen.
 */
using UnityEngine;
using System.Collections;

public class InboxMessageDisplay : ScreenComponent {

	System.Action Callback;
	public UILabel Label;

	public GameObject Background;

	public GameObject CloseButton;
	public UILabel CloseButtonText;

	static System.Action uc;

	void Start()
	{
		NotifyEvents.Create(CloseButton).OnClickEvent += () =>
		{
			Callback();
			ScreenManager.RemoveScreen(gameObject);
		};
	}

	public override void OnFocus(IDictionary args)
	{
		var Message = (string)args["Message"];

		Callback = null;
		if (args.Contains("Callback"))
		{
			Callback = (System.Action)args["Callback"];
		}
		else
		{
			// A no-op default lets the close handler call Callback without a null check.
			Callback = () => {}; 
		}
		CloseButtonText.text = args["ButtonText"].ToString();

		var size = Label.font.CalculatePrintedSize(Message, true, UIFont.SymbolStyle.Colored);
		size.x *= Label.transform.localScale.x;
		size.y *= Label.transform.localScale.y;

		var BackSize = Vector3.one;

		float ButtonPosition;

		
		var side = 50;
		ButtonPosition = -Label.transform.localPosition.y;
		
		// Width is the text width plus 50 on each side, at least 280: text 150 wide gives 250,
		// raised to 280.
		BackSize.x = side*2+size.x;
		if (BackSize.x<280){
			BackSize.x=280;
		}
		
		
		// Height covers the label's offset from the top, the text, and 107 units more for the
		// button and margin.
		BackSize.y = ButtonPosition+size.y + 67 + 40;
		Background.transform.localScale = BackSize;
		
		Background.transform.localPosition = new Vector3(-BackSize.x/2,0,0);
		
		
		Label.text = Message;
		
		var CloseButtonPos = Vector3.zero;
		CloseButtonPos.y = -BackSize.y+67;
		CloseButton.transform.localPosition = CloseButtonPos;
		
		transform.localPosition = new Vector3(0,BackSize.y/2+50,0);


		base.OnFocus(args);
	}
}
