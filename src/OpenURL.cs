using UnityEngine;

public class OpenURL : ScreenComponent {
	
	public bool IsRate;
	
	public string Url;
	public override void Clicked ()
	{
		if(IsRate)MB_Etc.LockRating();
		Console.Log("Calling:http://" + Url);
		Application.OpenURL("http://" + Url);
	}

}
