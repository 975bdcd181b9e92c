/*
 * Handles keyboard focus, a small loader animation and the Enter shortcut on the login screen. On
 * enable it focuses the username field. Tab moves focus to the selectable below the current one
 * and wraps back to the username field when there is none. Enter or keypad Enter triggers the
 * login handler on the LoginController found on the Main Camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Login : MonoBehaviour
{
    public Image clsBtnHolderBg;
    private Animator animator;
    public GameObject loader;
    public Button loginButton;
    public InputField usernameField;
    private EventSystem system;
    public Toggle rememberMe;

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after the first OnEnable, so on the first show the login button ends up
        // selected instead of the username field.
        system = EventSystem.current;
        animator = loader.GetComponent<Animator>();
        system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
    }

    private void OnEnable()
    {
        usernameField.Select();
        usernameField.ActivateInputField();
    }

    public void OnSignUp () {
        UIManager.Instance.signupPanel.SetActive(true);
    }

    public void EnableBtnHolderBg(bool enable) {
        clsBtnHolderBg.gameObject.SetActive(enable);
    }

    public void PlayLoaderAnim() {
        animator.gameObject.SetActive(true);
        // A crossfade duration of 0 jumps straight to the loadersmall state.
        animator.CrossFade("loadersmall", 0);

    }

    public void StopLoaderAnim() {

        animator.gameObject.SetActive(false);
    }

    void Update() {

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // The bool cast uses UnityEngine.Object's conversion, which is false for null and for
            // destroyed objects.
            if ((bool)system.currentSelectedGameObject)
            {
                Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

                if (next != null)
                {
                    InputField inputField = next.GetComponent<InputField>();
                    if (inputField != null)
                        inputField.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret
                    system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
                }
                else {
                    Debug.Log("next nagivation element not found");
                    // Calling OnEnable directly refocuses the username field, which makes Tab
                    // cycle back to the top.
                    OnEnable();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")) {
            // The camera is looked up by name on every press, and this line throws if no object is
            // named Main Camera.
            GameObject.Find("Main Camera").GetComponent<Aptitude.LoginController>().OnLoginButtonClick();
        }
    }
}
