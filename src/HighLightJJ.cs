/// <summary>
/// Marks the won card of Jeeto Joker until the next round.
/// </summary>
public class HighLightJJ : Highlight
{
}
