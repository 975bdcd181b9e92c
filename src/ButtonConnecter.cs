using UnityEngine;

/// <summary>
/// A roulette dozen (C1..C3) or row (R1..R3) button: the numbers it bets on.
/// </summary>
public class ButtonConnecter : MonoBehaviour
{
    public string[] ConnectButtons;
}
