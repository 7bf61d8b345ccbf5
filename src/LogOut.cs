/*
 * Clears the auto-login flag and the saved lozinka but keeps the email, then loads LogIn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LogOut : MonoBehaviour
{
    public void Logout()
    {
        PlayerPrefs.SetInt("LoggedIn", 0);
        PlayerPrefs.SetString("lozinka", "");
        SceneManager.LoadScene("LogIn");
    }
}
