/*
 * Collects the current password and a new one typed twice, validates them and sends them as a
 * "password_change" extension request. Each time the dialog is shown, OnEnable clears all three
 * fields and focuses the current password. Update adds keyboard control: Tab moves focus down
 * through the fields and Enter submits. Validation failures appear in errorMsg and stop before
 * anything is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class PasswordDialog : MonoBehaviour {
	public InputField newPassword;
	public InputField curPassword;
	public InputField confirmPassword;
	public GameObject ChangeButton;
	private UnityEngine.EventSystems.EventSystem system;
	public Text errorMsg;

	void Start() {
		system = UnityEngine.EventSystems.EventSystem.current;
		system.SetSelectedGameObject (ChangeButton, new UnityEngine.EventSystems.BaseEventData (system));

        UpdateErrorMsg(string.Empty);
	}

	private void UpdateErrorMsg(string data) {
		errorMsg.text = data;
	}

	public void OnCancel() {
		gameObject.SetActive (false);
	}

	public void OnChange() {
        string new_password = newPassword.text;
		string cur_password = curPassword.text;
		string confirm = confirmPassword.text;

		// Whitespace-only input counts as empty, since "   " trims to length 0.
		if (new_password == string.Empty || new_password.Trim().Length == 0 ||
			cur_password == string.Empty || cur_password.Trim().Length == 0 ||
			confirm == string.Empty || confirm.Trim().Length == 0) {
			UpdateErrorMsg(Constants.PASSWORD_CHANGED_EMPTY);
			return;
		}

        // The comparison is exact and case-sensitive, so "abc" and "abc " do not match.
        if (!new_password.Equals(confirm)) {
			UpdateErrorMsg(Constants.PASSWORD_CHANGED_CONF_INVALID);
			return;
		}

		SFSObject req_obj = new SFSObject ();
        req_obj.PutText("new_password", new_password);
        req_obj.PutText("cur_password", cur_password);
        req_obj.PutUtfString ("cmd", "password_change");
		
		// The dialog stays open after sending, and the reply is not handled here.
		Aptitude.SFSConnect.Instance.SendExtensionRequest ("password_change", req_obj);
	}

	void OnEnable() {
        newPassword.text = string.Empty;
        curPassword.text = string.Empty;
        confirmPassword.text = string.Empty;
        curPassword.Select ();
		curPassword.ActivateInputField ();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Tab)) {
			if (system.currentSelectedGameObject) {

				// Focus follows the navigation set on each Selectable; when nothing lies below, it
				// wraps back to the current password field.
				Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

				if (next == null) {
					next = curPassword.GetComponent<Selectable>();
				}
				if (next != null) { // if it's an input field, also set the text caret

					InputField inputfield = next.GetComponent<InputField>();

					if (inputfield != null) { 
						// A simulated click places the text caret in the field.
						inputfield.OnPointerClick (new UnityEngine.EventSystems.PointerEventData (system));
					}

					system.SetSelectedGameObject(next.gameObject, new UnityEngine.EventSystems.BaseEventData(system));
				}
			} 
		}

		// Either Enter key submits through the same checks as OnChange.
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown ("enter")) {
			OnChange ();
		}
	}
}
