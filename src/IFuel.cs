/// <summary>
/// Base for generator entries: Add copies Weight, and Comparator decides sameness.
/// </summary>
public abstract class IFuel
{
	public float Weight = 1f;

	public string Generator = string.Empty;

	public abstract string Comparator { get; }
}
