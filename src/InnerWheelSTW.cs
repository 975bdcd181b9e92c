/*
 * When an animation calls OnXAnimComplete, it passes the game's power-spin value and mode to the
 * WheelSTW two levels up.
 */
using UnityEngine;
using UnityEngine.UI;
public class InnerWheelSTW : MonoBehaviour
{
    private GameSpinPrint game => UIManager.Instance.game.GetComponent<GameSpinPrint>();
    void OnXAnimComplete()
    {        
        transform.parent.parent.GetComponent<WheelSTW>().ShowPowerModeOnSpin(game.powerSpinValue, game.powerSpinMode);
    }
}
