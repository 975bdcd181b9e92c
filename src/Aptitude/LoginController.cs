/*
 * Checks the login form, starts the login loader animation and hands the values to
 * SFSConnect.Login; SFSConnect stops the loader when the server answers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
    /// <summary>
    /// The login form's fields and its login button.
    /// </summary>
    public class LoginController : MonoBehaviour
    {
        public InputField nameInput;
        public InputField passInput;

        public void OnLoginButtonClick()
        {
            // Blank or all-space fields are refused. The name is sent trimmed, but the password is
            // sent exactly as typed.
            if (nameInput.text.Trim().Length == 0 || passInput.text.Trim().Length == 0)
            {
                UIManager.Instance.ShowAlertDialog("Please enter the user name and the password.");
                return;
            }
            UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
            SFSConnect.Instance.Login(nameInput.text.Trim(), passInput.text);
        }
    }
}
