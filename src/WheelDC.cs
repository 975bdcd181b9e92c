/*
 * Runs the double chance wheel's centre animation, coin burst and power spin badge. Awake builds a
 * hidden coin particle system under the centre wheel and plays the idle "DoubleChance" clip.
 * ShowPowerModeOnSpin records whether the spin was a power spin and sets the badge sprite.
 * ShowPowerModeOnReset later reads that record to start an endless pulse, unless no spin has
 * started yet. The badge appears only while GameController reports a player bonus.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class WheelDC : MonoBehaviour {

    public GameObject centerWheel, coinPSPrefab;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;
    /// <summary>
    /// Created in Awake and owned by this component, which destroys it in OnDestroy.
    /// </summary>
    public ParticleSystem coinPS { get; set; }
    /// <summary>
    /// True from Awake until the first StartCenterWheelRotation; while true, a reset replays the
    /// idle clip instead of pulsing.
    /// </summary>
    public bool firstRun = false;
    private bool previousPowerSpin = false;
    private int previousPowerValue = 0;

    private void Awake()
    {
        firstRun = true;
        Animator centreAnim = centerWheel.GetComponent<Animator>();
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();

        coinPS.gameObject.SetActive (false);
        coinPS.transform.SetParent (centerWheel.transform);
        coinPS.transform.localPosition = Vector3.zero;
        coinPS.transform.localScale = new Vector3 (0.66f, 0.66f, 0.66f);

        centreAnim.Play("DoubleChance");
    }

    public void StartCenterWheelRotation (string clip)
    {
        firstRun = false;
        centerWheel.SetActive(true);
        // A cross-fade of 0 switches to the clip at once.
        centerWheel.GetComponent<Animator>().CrossFade (clip,0);
    }
   
    public void StopCenterWheelRotation (string clip)
    {
        centerWheel.GetComponent<Animator>().CrossFade (clip,0);
    }

    public void Reset() {
    
    }

    public void CancelTweens() {
        powerSpinImg.gameObject.SetActive(false);
        UIManager.Instance.GetResultTxt().text = string.Empty;

        // The result badge is the centre wheel's first child; its running tweens are cancelled
        // before the 0.3 s fade so they don't fight it.
        Image powerModeResult = centerWheel.transform.GetChild(0).GetComponent<Image>();
        LeanTween.cancel(powerModeResult.GetComponent<RectTransform>());
        LeanTween.alpha (powerModeResult.GetComponent<RectTransform>(), 0, 0.3f);
    }
    public void ThrowCoins () {
        coinPS.gameObject.SetActive (true);
        coinPS.Play ();
        AudioManager.Instance.PlayEffects (Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin (int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeAfterSpin (int powerSpinValue, bool powerSpinMode)
    {
        // The reset pulse may still be running, so it is stopped and the text gets its full scale
        // back before showing.
        LeanTween.cancel (powerSpinImg.GetComponent<RectTransform> ());
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        UIManager.Instance.GetResultTxt().transform.localScale = new Vector3 (1, 1, 1);

        if (Aptitude.GameController.Instance.playerBonus) {
            powerSpinImg.gameObject.SetActive (true);
        } else {
            powerSpinImg.gameObject.SetActive (false);
        }

        UIManager.Instance.GetResultTxt().gameObject.SetActive (true);
        powerSpinImg.color = new Color32 (255, 255, 255, 255);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        coinPS.gameObject.SetActive(false);

        if (!firstRun) {
            // Only a power spin leads to the pulse; after a normal spin, a reset just hides the
            // coins.
            if (previousPowerSpin) {
                powerSpinImg.transform.localScale = new Vector3 (1, 1, 1);
                powerSpinImg.transform.localPosition = Vector3.zero;
                centerWheel.GetComponent<Animator> ().Play ("centreWheelAnim");
                // The badge starts transparent, so the alpha ping-pong fades it in and out while
                // the text shrinks to zero and back each second. With int.MaxValue loops, the
                // pulse runs until ShowPowerModeOnSpin or ShowPowerModeAfterSpin cancels it.
                powerSpinImg.color = new Color32 (255, 255, 255, 0);

                LeanTween.cancel (powerSpinImg.GetComponent<RectTransform> ());
                LeanTween.cancel (UIManager.Instance.GetResultTxt ().gameObject);
                LeanTween.scale (UIManager.Instance.GetResultTxt ().gameObject, Vector3.zero, 1.0f).setLoopPingPong (int.MaxValue);
                LeanTween.alpha (powerSpinImg.GetComponent<RectTransform> (), 1.0f, 1.0f).setLoopPingPong (int.MaxValue);
            }
        } else {
            centerWheel.GetComponent<Animator> ().Play ("DoubleChance");
        }
    }


    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        // This record is read by the next ShowPowerModeOnReset.
        previousPowerSpin = powerSpinMode;
        previousPowerValue = powerSpinValue;

        LeanTween.cancel (powerSpinImg.rectTransform);
        powerSpinImg.gameObject.SetActive (false);
        powerSpinImg.color = new Color32 (255, 255, 255, 255);

        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        // The reset pulse may have stopped mid-shrink, so the result text gets its full size back.
        UIManager.Instance.GetResultTxt().transform.localScale = new Vector3 (1, 1, 1);

        if (Aptitude.GameController.Instance.playerBonus) {
            // With a player bonus, the result text sits 15 units above the centre to make room for
            // the badge.
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3 (0, 15, 0);
        } else {
            UIManager.Instance.GetResultTxt().transform.localPosition = Vector3.zero;
        }

        if (powerSpinMode) {
            // For example, a value of 3 picks index 2; values 0 and 1 both pick index 0, as does
            // any normal spin, so the array needs at least powerSpinValue entries.
            powerSpinImg.sprite = powerValSprite [powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        } else {
            powerSpinImg.sprite = powerValSprite [0];
        }
            
        // Brings the badge back to full size, y 0 and full opacity over 0.1 s, undoing
        // ScalePowerModeOnSpin's shrink.
        LeanTween.scale (powerSpinImg.rectTransform, new Vector3 (1, 1, 1), 0.1f);
        LeanTween.moveLocalY (powerSpinImg.gameObject, 0, 0.1f);
        LeanTween.alpha (powerSpinImg.gameObject, 1, 0.1f);

        // Without a bonus the badge is hidden, though the tweens above still run on it.
        if (Aptitude.GameController.Instance.playerBonus) {
            powerSpinImg.gameObject.SetActive (true);
        } else {
            powerSpinImg.gameObject.SetActive (false);
        }
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel (powerSpinImg.rectTransform);
        powerSpinImg.color = new Color (255, 255, 255, 255);
        // Shrinks the badge to 0.6 and moves it to y -30 over 0.3 s; when the move ends, any
        // tweens left on the badge are cancelled.
        LeanTween.scale (powerSpinImg.GetComponent<RectTransform> (), new Vector3 (0.6f, 0.6f, 0.65f), 0.3f);
        LeanTween.moveLocal (powerSpinImg.gameObject, new Vector3 (0, -30, 0), 0.3f).setOnComplete (()=>{
            LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        });
    }

    void OnDestroy ()
    {
        Debug.Log ("wheel ps destroyed");
        // Unity's null check is also true for an already destroyed object, so a coin system
        // removed along with its parent is skipped.
        if(coinPS != null) {
            Destroy(coinPS.gameObject);
        }
    }
}
