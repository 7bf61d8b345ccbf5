using UnityEngine;
using UnityEngine.SceneManagement;
public class LogOut : MonoBehaviour
{
    public void Logout()
    {
        PlayerPrefs.SetInt("LoggedIn", 0);
        SceneManager.LoadScene("LogIn");
    }
}
