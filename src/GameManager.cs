/*
 * Hides the alert box at start, and on exit picks what to close from which UIManager panels are
 * up. From the login screen it logs out, clears the game, detaches the camera's GameController and
 * quits the app. In a game it asks the server to close that game; otherwise it logs out.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{
	public GameObject AlertBox;
    

	// Start is called before the first frame update
	void Start()
	{     
        AlertBox.SetActive(false);
	}

    public void closeGameRequest()
    {
        Exit();     
    }

    public void closeGO(GameObject other)
    {
        other.SetActive(false);
    }


    public void Exit()
    {
        AlertBox.SetActive(false);
        // Login is checked first, so an active login panel quits the app even when a game object
        // is also set.
        if (UIManager.Instance.login.activeSelf)
        {
            Aptitude.SFSConnect.Instance.SendLogoutRequest();
            UIManager.Instance.ClearGame();
            // Needs an active object named "Main Camera" that carries a GameController.
            GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().RemoveListener();
            Aptitude.SFSConnect.Instance.OnApplicationQuit();
            Application.Quit();
        }
        else if(UIManager.Instance.game)
        {

            UIManager.Instance.header.CloseGame();

        }
        else if(UIManager.Instance.infoPanel)
        {
            if(UIManager.Instance.infoPanel.activeSelf == false )
            {
                Aptitude.SFSConnect.Instance.SendLogoutRequest();
            }
        }
        else
        {
            Aptitude.SFSConnect.Instance.SendLogoutRequest();
        }


    }
}
