/// <summary>
/// Marks a decoration that acts on the blocks in a range around it, such as Decoration_Bomb.
/// </summary>
public interface IRange
{
}
