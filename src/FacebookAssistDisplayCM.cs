/// <summary>
/// Shows its GameObject on focus only when args holds SCM set to true, and hides it otherwise.
/// </summary>
public class FacebookAssistDisplayCM : ScreenComponent
{
	public override void OnFocus(System.Collections.IDictionary args)
	{
		if (args.Contains("SCM"))
		{
			if ((bool)args["SCM"])
			{
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
