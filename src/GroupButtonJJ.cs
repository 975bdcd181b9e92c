using UnityEngine;

/// <summary>
/// A card game's group button (all cards of a rank or a suit): the cards it bets on and its label.
/// </summary>
public class GroupButtonJJ : MonoBehaviour
{
    public string[] ConnectButtons;
    public string seat;
}
