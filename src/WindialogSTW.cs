/*
 * Shows a win dialog. SetWinData turns on the plain dialog for multipliers of one or less, and
 * otherwise turns on the power-spin dialog with the per-spin amount, the total and a multiplier
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WindialogSTW : MonoBehaviour 
{
	[Header("Normal")]
	public Text winTxt;
	public GameObject winDialog1;
	
	
	[Space]
	[Header("PowerSpin")]
	public Text winAmout;
	public Text totalWinAmout;
	public GameObject winDialog2;

	public Image powerSpinImage;
	public Sprite[] powerSpinImages;

	public void SetWinData(string winChips,int powerSpin)
	{
		if(powerSpin > 1)
		{
			winDialog1.SetActive(false);
			winDialog2.SetActive(true);
			// Integer division runs before formatting: winChips "250" with powerSpin 2 gives 125,
			// which "F" shows as 125.00 in invariant-style cultures.
			winAmout.text = ((int.Parse(winChips))/powerSpin).ToString("F");
			totalWinAmout.text = (int.Parse(winChips)).ToString("F");
			powerSpinImage.sprite = powerSpinImages[powerSpin==0? 0 : powerSpin-1];
		}
		else
		{
			winDialog1.SetActive(true);
			winDialog2.SetActive(false);
			winTxt.text = (int.Parse(winChips)).ToString("F");
		}
	}
	public void DisableDia()
	{
        this.gameObject.SetActive(false);
		// Sets the scale back to one after hiding, so the next time the dialog opens it appears at
		// full size.
		Resize();
	}
	public void EnableDialog(bool enable)
	{
		gameObject.SetActive(enable);
	}
	public void Resize()
	{
		gameObject.transform.localScale = new Vector3 (1f,1f,1f);
	}
}
