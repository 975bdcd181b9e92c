/*
 * Drives the center wheel's animator and a power-spin image whose sprite comes from the power
 * value. StartCenterWheelRotation turns on the first child's Animator and jumps to a named clip.
 * StopCenterWheelRotation turns the Animator off and leaves the child visible. ShowPowerModeOnSpin
 * records the mode and value, shows the image when power mode is on, and starts a pulsing alpha
 * tween. ScalePowerModeOnSpin stops that tween and hides the image two seconds later through
 * DisablePower. ShowPowerModeOnReset restores visibility from the recorded mode.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;
public class WheelSTW : MonoBehaviour
{
    public ParticleSystem coinPS { get; set; }
    public GameObject centerWheel;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;
    public bool firstRun;
    public GameObject coinPSPrefab;
    private bool previousPowerSpin;
    private int previousPowerValue;
    void Awake()
    {
        firstRun = true;
        // The animator starts disabled, so the wheel stays still until StartCenterWheelRotation
        // enables it.
        centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        centerWheel.transform.GetChild(0).gameObject.SetActive(true);
    }
    public void StartCenterWheelRotation(string clip)
    {
        firstRun = false;//Start rotation
        // Stops any running alpha pulse and sets the image back to opaque white, so a faded frame
        // from a previous spin isn't carried over.
        LeanTween.cancel(powerSpinImg.gameObject);
        powerSpinImg.color = new Color32(255, 255, 255, 255);
        centerWheel.transform.GetChild(0).gameObject.SetActive(true);
        Animator anim = centerWheel.transform.GetChild(0).GetComponent<Animator>();
        anim.enabled = true;
        // A zero-length cross-fade switches straight to the named clip.
        anim.CrossFade(clip, 0f);
    }
    public void StopCenterWheelRotation(string clip)
    {
        centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        centerWheel.transform.GetChild(0).gameObject.SetActive(true);
    }
    public void Reset()
    {
    }
    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
    }
    public void CancelTweens()
    {
        // Clears the result text and hides the power image.
        UIManager.Instance.GetResultTxt().text = string.Empty;
        powerSpinImg.gameObject.SetActive(false);
    }
    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
    }
    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        if (Aptitude.GameController.Instance.playerBonus)
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-4, -4, 0);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-4, -4, 0);
        }
        if (!powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[0];
            return;
            
        }
        else
        {
            // Power values map to sprite indices from one: value 3 selects powerValSprite[2], and
            // values 0 and 1 both select element 0.
            powerSpinImg.sprite = powerValSprite[(powerSpinValue == 0 ? 0 : powerSpinValue - 1)];
            powerSpinImg.gameObject.SetActive(false);
        }
    }
    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        if (previousPowerSpin)
        {
                powerSpinImg.gameObject.SetActive(true);
        }
        else
            powerSpinImg.gameObject.SetActive(false);
    }
    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        // Stored so that ShowPowerModeOnReset can restore the image's visibility later.
        previousPowerSpin = powerSpinMode;
        previousPowerValue = powerSpinValue;
        powerSpinImg.transform.localPosition = new Vector3(-6, -4, 0);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        powerSpinImg.sprite = powerValSprite[(powerSpinValue == 0 ? 0 : powerSpinValue - 1)];
        
        if (Aptitude.GameController.Instance.playerBonus)
        {
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }
        
        // This check runs after the bonus branch and sets visibility last, so power mode alone
        // decides whether the image shows.
        if (powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }


        powerSpinImg.color = new Color(255, 255, 255, 255);


        centerWheel.transform.GetChild(0).GetComponent<Animator>().StopPlayback();
        // Fades alpha to 1 over one second and back, repeating, so the image pulses until
        // ScalePowerModeOnSpin or StartCenterWheelRotation cancels the tween.
        LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1f).setLoopPingPong(int.MaxValue);
    }
    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {

        if (Aptitude.GameController.Instance.playerBonus)
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-4, -4, 0);
        }
        else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-4, -4, 0);
        }
        powerSpinImg.sprite = powerValSprite[(powerSpinValue == 0 ? 0 : powerSpinValue - 1)];
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        // Invoke finds DisablePower by name and calls it after two seconds of scaled time.
        Invoke("DisablePower", 2f);
    }
    private void DisablePower()
    {
        powerSpinImg.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
    }
}
