/*
 * Controls the top bar shared by the lobby and the games. SwitchGame reskins the balance, key,
 * exit and minimise buttons for the chosen game type and shows the game header. SwitchToLobby
 * restores the lobby look, the key button and the bulletin board. Mute flips every found
 * AudioSource together with AudioManager, and the close and logout actions go to the server
 * through SFSConnect. UpdateBalance and UpdateUserName write the texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    public GameObject lobbyHeader;
    public GameObject gamesHeader;
    public Button tcTab;
    public Button lobbyTab;
    public Button closeGameBtn;
    public Button keyBtn;
    public Button exitBtn;
    public Button minBtn;
    public Sprite game2BalSprite;
    public Sprite game1BalSprite;
    public Sprite game1EnableKeySprite;
    public Sprite game1DisableKeySprite;
    public Sprite game2KeySprite;
    public Image welcomeImg;
    public GameObject balance;
    public Transform game1BalTrans;

    Vector2 game1BalVector;
    Vector2 game2BalVector;

    public Transform game1KeyTrans;

    Vector2 game1KeyVector;
    Vector2 game2KeyVector;

    public Text usernameTxt;
    public Text balTxt;
    public Text balChipTxt;
    public Text amuseTxt;

    public Sprite game1ExitNormalSprite;
    public Sprite game1ExitPressedSprite;
    public Sprite game1MinNormalSprite;
    public Sprite game1MinPressedSprite;

    public Sprite game2ExitNormalSprite;
    public Sprite game2ExitPressedSprite;
    public Sprite game2MinNormalSprite;
    public Sprite game2MinPressedSprite;

    public Button muteButton;
    public Sprite muteOn;
    public Sprite muteOff;

    public GameObject headerButtonBlocker;

    /// <summary>
    /// Starts true, so the first Mute call turns sound off.
    /// </summary>
    public bool soundOn = true;

    public Button claimBtn;

    void Awake()
    {
        // Mute is wired here in code, so if the button also had it set in the editor, one click
        // would toggle twice and change nothing.
        muteButton.onClick.AddListener(Mute);

        game1BalVector = game1BalTrans.localPosition;
        // The game-two balance position uses a fixed x of 426 and keeps the current y of the
        // balance object.
        game2BalVector = new Vector2(426, balance.transform.localPosition.y);

        game1KeyVector = new Vector2(40, keyBtn.transform.localPosition.y);
        game2KeyVector = new Vector2(40, keyBtn.transform.localPosition.y);
    }

    public void CloseGame()
    {
        // Nothing on screen changes here; this only sends the close_game extension command, with
        // the same name repeated in the payload's cmd field.
        Sfs2X.Entities.Data.SFSObject sfso = new Sfs2X.Entities.Data.SFSObject();
        sfso.PutUtfString("cmd", "close_game");
        Aptitude.SFSConnect.Instance.SendExtensionRequest("close_game", sfso);
    }

    public void CloseLobby()
    {
        // Only sends the logout request; no panel is changed here.
        Aptitude.SFSConnect.Instance.SendLogoutRequest();
    }

    void SwitchHeader(bool isGame)
    {
        // The two headers are always set opposite to each other, so exactly one of them shows.
        gamesHeader.SetActive(isGame);
        lobbyHeader.SetActive(!isGame);
    }

    public void Mute()
    {
        // FindObjectsOfType skips inactive objects, so sources that are inactive now or created
        // later are not toggled by this click.
        AudioSource[] audios = FindObjectsOfType<AudioSource>();
        soundOn = !soundOn;
        foreach (AudioSource audio in audios)
        {
            // Sources take soundOn's new value, and AudioManager gets its negation. For example,
            // from the initial true, one click disables all sources, shows muteOff and calls
            // Mute(true); the next enables them again and calls Mute(false).
            audio.enabled = soundOn;
        }

        // The button sprite follows the new state: muteOn while sound plays, muteOff while muted.
        if (soundOn)
            muteButton.GetComponent<Image>().sprite = muteOn;
        else
            muteButton.GetComponent<Image>().sprite = muteOff;
        AudioManager.Instance.Mute(!soundOn);
    }

    public void OnSelectLobby()
    {

    }

    public void OnSelectTC()
    {
        // Resets login and lobby with both flags false, then switches tabs with false.
        UIManager.Instance.ResetLoginAndLobby(false,false);
        UIManager.Instance.SwitchTab(false);
    }

    public void OnPasswordChange()
    {
        // Only opens the dialog; its contents are handled elsewhere.
        UIManager.Instance.passwordDialog.SetActive(true);
    }

    public void ToggleLobbyFontOpacity(bool enable)
    {
        // Enable gives grey (128,128,128) text and disable gives white; the alpha stays 255 either
        // way, so only the colour changes.
        if (enable)
        {
            // Requires the lobby tab's first child to carry a Text.
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(128, 128, 128, 255);
        }
        else
        {
            lobbyTab.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }

    }

    public void EnableCloseGameBtn(bool enable)
    {
    }


    public void SwitchGame(UIManager.GameType gameType)
    {
        // The bulletin board is hidden for every game type, including types the switch does not
        // list.
        UIManager.Instance.bulletinBoard.SetActive(false);
        // New SpriteStates are built on each call, so only the highlighted and pressed sprites are
        // set, and the selected and disabled sprites stay empty.
        SpriteState exitSpriteState;
        exitSpriteState = new SpriteState();
        SpriteState minSpriteState;
        minSpriteState = new SpriteState();

        // The close game button is made usable for every type before the per-type skin is applied.
        closeGameBtn.interactable = true;

        switch (gameType)
        {
            // JEETO and AB1 share the full game-one skin: the key button and amuse text are
            // hidden, the balance and buttons get game-one sprites, and the chip text is black
            // with a light shadow.
            case UIManager.GameType.JEETO:
            case UIManager.GameType.AB1:
                amuseTxt.gameObject.SetActive(false);

                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.interactable = false;
                keyBtn.gameObject.SetActive(false);

                welcomeImg.enabled = false;

                balance.GetComponent<Image>().sprite = game1BalSprite;
                balTxt.color = new Color32(255, 255, 255, 255);

                balChipTxt.color = new Color32(0, 0, 0, 255);
                // The button blocker is turned off only here and in the S2W and LC12 cases; the
                // other cases leave it as it was.
                headerButtonBlocker.SetActive(false);

                exitSpriteState.highlightedSprite = game1ExitPressedSprite;
                exitSpriteState.pressedSprite = game1ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                exitBtn.spriteState = exitSpriteState;

                minSpriteState.highlightedSprite = game1MinPressedSprite;
                minSpriteState.pressedSprite = game1MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                minBtn.spriteState = minSpriteState;

                amuseTxt.color = new Color32(255, 255, 255, 255);
                balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
                break;
            // These three types only hide the key button and amuse text and set the balance
            // sprite. The exit and minimise sprites, the welcome image and the text colours keep
            // whatever the previous screen left.
            case UIManager.GameType.GameS2W2_P:
            case UIManager.GameType.GameS2W_P:
            case UIManager.GameType.LC12_1:
                headerButtonBlocker.SetActive(false);
                amuseTxt.gameObject.SetActive(false);

                keyBtn.interactable = false;
                keyBtn.gameObject.SetActive(false);

                balance.GetComponent<Image>().sprite = game1BalSprite;
                balChipTxt.color = new Color32(0, 0, 0, 255);

                break;

            // Double chance takes the game-two balance, exit and minimise sprites but leaves the
            // text colours and the button blocker untouched.
            case UIManager.GameType.DOUBLE_CHANCE_P:
                amuseTxt.gameObject.SetActive(false);

                keyBtn.GetComponent<Image>().sprite = game2KeySprite;

                keyBtn.interactable = false;
                keyBtn.gameObject.SetActive(false);
                welcomeImg.enabled = false;

                balance.GetComponent<Image>().sprite = game2BalSprite;

                exitSpriteState.highlightedSprite = game2ExitPressedSprite;
                exitSpriteState.pressedSprite = game2ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game2ExitNormalSprite;
                exitBtn.spriteState = exitSpriteState;

                minSpriteState.highlightedSprite = game2MinPressedSprite;
                minSpriteState.pressedSprite = game2MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game2MinNormalSprite;
                minBtn.spriteState = minSpriteState;
                break;

            // GameJJ and RT1 have identical bodies. They use game-one exit and minimise sprites,
            // and they give the key button the balance sprite before hiding it. The balance image
            // itself is not changed.
            case UIManager.GameType.GameJJ:
                amuseTxt.gameObject.SetActive(false);

                keyBtn.GetComponent<Image>().sprite = game1BalSprite;
                keyBtn.interactable = false;
                keyBtn.gameObject.SetActive(false);

                exitSpriteState.highlightedSprite = game1ExitPressedSprite;
                exitSpriteState.pressedSprite = game1ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                exitBtn.spriteState = exitSpriteState;

                minSpriteState.highlightedSprite = game1MinPressedSprite;
                minSpriteState.pressedSprite = game1MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                minBtn.spriteState = minSpriteState;
                break;

            // Same steps as GameJJ.
            case UIManager.GameType.RT1:
                amuseTxt.gameObject.SetActive(false);

                keyBtn.GetComponent<Image>().sprite = game1BalSprite;
                keyBtn.interactable = false;
                keyBtn.gameObject.SetActive(false);

                exitSpriteState.highlightedSprite = game1ExitPressedSprite;
                exitSpriteState.pressedSprite = game1ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
                exitBtn.spriteState = exitSpriteState;

                minSpriteState.highlightedSprite = game1MinPressedSprite;
                minSpriteState.pressedSprite = game1MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                minBtn.spriteState = minSpriteState;
                break;

        }

        // The game header is shown last for every type, so an unlisted type still switches headers
        // without any reskin.
        SwitchHeader(true);
    }

    /// <summary>
    /// Undoes SwitchGame with the game-one look and brings back the key button, welcome image and
    /// bulletin board. The button blocker and the close game button's state are not touched.
    /// </summary>
    public void SwitchToLobby()
    {
        SwitchHeader(false);
        
        UIManager.Instance.bulletinBoard.SetActive(true);

        amuseTxt.gameObject.SetActive(true);

        keyBtn.gameObject.SetActive(true);
        // The key button is shown and usable only here; every game case hides it.
        keyBtn.GetComponent<Image>().sprite = game1EnableKeySprite;
        keyBtn.interactable = true;

        welcomeImg.enabled = true;

        balance.GetComponent<Image>().sprite = game1BalSprite;
        balTxt.color = new Color32(255, 255, 255, 255);

        balChipTxt.color = new Color32(0, 0, 0, 255);

        SpriteState exitSpriteState;
        exitSpriteState = new SpriteState();
        exitSpriteState.highlightedSprite = game1ExitPressedSprite;
        exitSpriteState.pressedSprite = game1ExitPressedSprite;
        exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
        exitBtn.spriteState = exitSpriteState;

        SpriteState minSpriteState;
        minSpriteState = new SpriteState();
        minSpriteState.highlightedSprite = game1MinPressedSprite;
        minSpriteState.pressedSprite = game1MinPressedSprite;
        minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
        minBtn.spriteState = minSpriteState;


        amuseTxt.color = new Color32(255, 255, 255, 255);

        balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
    }


    public void UpdateUserName(string name)
    {
        usernameTxt.text = name;
    }


    public void UpdateBalance(int bal)
    {
        // The "F" format gives an int two decimals; for example, 1500 shows as "1500.00", with the
        // separator set by the current culture.
        balChipTxt.text = bal.ToString("F");
    }

    internal void EnableHeader(bool enable)
    {
        // Toggles the whole header object, so both the lobby and game headers hide together.
        gameObject.SetActive(enable);
    }
}
