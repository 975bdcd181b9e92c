/*
 * Drives the lobby screen: which game buttons are visible, which tab is shown, and how game clicks
 * and server replies are handled. OnLobbyJoined is the entry point after joining the lobby. It
 * silences audio, shows only the buttons named in GameController's assigned games, switches the
 * shared UIManager panels to lobby mode and opens the first tab. EnableTabAt shows one tab with a
 * staggered pop-in animation and attaches the click handler to that tab's buttons while removing
 * it from the others. Server extension responses are handled only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

public class LobbyCS : MonoBehaviour
{
    //instances
    public GameObject bannerDialog;
    public bool showBanner;
    public GameObject[] tabs;
    public Text[] tabTitle;
    public GameObject[] gameButtons;

    // Start is called before the first frame update
    void Start()
    {
        showBanner = false;
        bannerDialog.SetActive(false);
        
        foreach(GameObject go in gameButtons){
            // Plain assignment replaces any handler already on the button, so each game button
            // starts with exactly this one.
            go.GetComponent<ImageHover>().onClick = (OnClickGame);
        }
    }

    /// <summary>
    /// The loop walks tabs in order and uses count as the index into tabTitle too, so tabTitle
    /// needs at least as many entries as tabs.
    /// </summary>
    void EnableTabAt(int index, bool enable)
    {
        int count = 0;
        foreach (GameObject go in tabs)
        {
            if (count == index)
            {
                go.SetActive(true);
                tabTitle[count].gameObject.SetActive(true);

                for (int i = 0; i < go.transform.childCount; i++)
                {
                    Image img = go.transform.GetChild(i).GetComponent<Image>();
                    // Children start at zero scale so the tween below can grow them into view.
                    go.transform.GetChild(i).localScale = new Vector3(0f, 0f, 0f);
                    Sprite normalSprite = go.transform.GetChild(i).GetComponent<ImageHover>().normalSprite;
                    // Buttons without a normal sprite keep whatever image they currently show.
                    if (normalSprite != null)
                    {
                        img.sprite = normalSprite;
                    }
                    
                }

                //highlight game
                    for (int i = 0; i < go.transform.childCount; i++)
                    {
                        // Removed first, so a lobby joined again still has one handler per button.
                        go.transform.GetChild(i).GetComponent<ImageHover>().onClick -= OnClickGame;
                        go.transform.GetChild(i).GetComponent<ImageHover>().onClick += OnClickGame;

                        // The delay is i divided by twice the child count, so all starts fall
                        // within the first half second. With 4 children the delays are 0, 0.125,
                        // 0.25 and 0.375 seconds, and each button grows over 0.3 seconds.
                        LeanTween.scale(go.transform.GetChild(i).GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.3f).setDelay(i / ((go.transform.childCount) * 2f)).setEaseInOutBack();
                    }
            }
            else
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    tabTitle[count].gameObject.SetActive(false);
                    // Buttons in hidden tabs stop calling OnClickGame.
                    go.transform.GetChild(i).GetComponent<ImageHover>().onClick -= OnClickGame;
                }
                go.SetActive(false);
            }
            count++;
        }
    }

    void OnClickGame(string gameName, int index)
    {
        // Only a click reporting index 18 joins a room, using the game name as the room name.
        // Every other index is ignored.
        if (index == 18)
        {
            SFSConnect.Instance.JoinRoom(gameName);
        }
    }

    public void OnLobbyJoined()
    {
        AudioManager.Instance.StopEffects();
        AudioManager.Instance.StopMusic();

        if (gameButtons.Length > 0)
        {
            foreach (GameObject go in gameButtons)
            {
                // All buttons are hidden first, so a game dropped from the assigned list
                // disappears when the lobby is joined again.
                go.SetActive(false);
            }

            foreach (string assignedGame in GameController.Instance.assignedGames) {
                for (int i = 0; i < gameButtons.Length; i++)
                {
                    // Matching is by exact, case-sensitive GameObject name. An assigned name with
                    // no button is skipped, and a duplicate name just activates the same button
                    // again.
                    if (gameButtons[i].name == assignedGame) {
                        gameButtons[i].SetActive(true);
                    }
                }
            }
        }

        UIManager uiMgr = UIManager.Instance;
        uiMgr.login.SetActive(false);

        uiMgr.EnableHeader(true);

        uiMgr.lobby.SetActive(true);
        uiMgr.lobbyTab.SetActive(true);
        uiMgr.tripleChanceTab.SetActive(false);
        uiMgr.SwapLobbyTabSprite(true);
        uiMgr.login.GetComponent<Login>().EnableBtnHolderBg(false);
        uiMgr.lobbyTab.GetComponent<Button>().interactable = true;
        uiMgr.header.ToggleLobbyFontOpacity(false);
 
        UIManager.Instance.header.SwitchToLobby();

        // Joining the lobby always opens the first tab.
        EnableTabAt(0,true);
        UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true); //enable the news ticker bar again
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler attached only
        // while this object is active. It also avoids a second subscription when the object is
        // re-enabled.
        SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
    }

    private void OnDisable()
    {
        SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
    }

    public void gamePlayBtnPressed(string roomName) {
        SFSConnect.Instance.JoinRoom(roomName);
    }

    private void OnExtensionResponse(string cmd, Sfs2X.Entities.Data.ISFSObject dt)
    {
        try
        {
            // Commands not listed fall to default and are ignored.
            switch (cmd)
            {
                case "password_change_invalid":
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
                    break;
                case "password_change_success":
                    UIManager.Instance.passwordDialog.SetActive(false);
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);
                    break;
                case "join_room":
                    Debug.Log("room join failed");
                    break;
                default:
                    break;
            }
        }
        catch (System.Exception e) {
            // Any exception from the UI calls is only logged by its message, so it never
            // propagates out of the response handler.
            Debug.Log(e.Message);
        }
    }
}
