/*
 * When its animation completes, tells the parent WheelDC to show the current game's power spin
 * value and mode.
 */
using UnityEngine;

public class InnerWheelDC : MonoBehaviour {
    GameDC game {
        get {
            return UIManager.Instance.game.GetComponent<GameDC>();
        }
    }
    void OnXAnimComplete(){
        transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(game.powerSpinValue, game.powerSpinMode);
    }
}
