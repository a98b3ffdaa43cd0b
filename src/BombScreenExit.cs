/// <summary>
/// Screen component whose Clicked override does nothing, so clicks on it have no effect.
/// </summary>
public class BombScreenExit : ScreenComponent
{
	public override void Clicked()
	{
	}
}
