/// <summary>
/// Marks the won andar, bahar and double seats of AB1 until the next round.
/// </summary>
public class HighlightAB : Highlight
{
}
