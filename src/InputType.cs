/// <summary>
/// How the player enters bets: with the mouse or the keyboard.
/// </summary>
public enum InputType
{
    MOUSE,
    KEYBOARD
}
