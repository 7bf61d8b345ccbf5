/*
 * Handles sign-in and routes the user to the panel for their rola. Start logs in automatically
 * when the LoggedIn pref is 1 and prefills the saved email and lozinka. The button handler LogIn
 * validates the inputs and starts the logIn coroutine, which parses the reply into
 * globalScript.instance.korisnik, saves the credentials and starts one of three getReady
 * coroutines. Each of those fetches data for that rola into korisnik and then loads a scene. The
 * logingin flag blocks a second request while one is in progress.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class LogInScript : MonoBehaviour
{

    public TMP_InputField inputEmail;
    public TMP_InputField inputLozinka;

    /// <summary>
    /// Set before each request and cleared on each path of logIn, so clicks made while a request is
    /// in progress do nothing.
    /// </summary>
    bool logingin = false;

    void Start()
    {


        globalScript.instance.stopLoadingTextAnimatio();
        // LoggedIn is written as 1 after a successful reply, and it is reset to 0 by LogOut and by
        // an unknown rola.
        if (PlayerPrefs.GetInt("LoggedIn") == 1)
        {
            logingin = true;
            StartCoroutine(globalScript.instance.loadingTextAnimation());
            StartCoroutine(logIn(PlayerPrefs.GetString("email"), PlayerPrefs.GetString("lozinka")));
        }

        //Postavlja se korisnicko ime ako je user uneo pre
        if (PlayerPrefs.HasKey("email"))
        {
            inputEmail.text = PlayerPrefs.GetString("email");
            inputLozinka.text = PlayerPrefs.GetString("lozinka");
        }
    }

    public void LogIn()
    {
        if (logingin)
        {
            //Ako prijava vec traje, ponovni klik na dugme se ignorise.
            return;
        }
        string email = "";
        string lozinka = "";
        if (string.IsNullOrEmpty(inputEmail.text))
        {
            globalScript.instance.showOkMessage("System message", "Niste uneli email adresu");
            return;
        }
        else
        {
            email = inputEmail.text;
        }
        if (string.IsNullOrEmpty(inputLozinka.text))
        {
            globalScript.instance.showOkMessage("System message", "Niste uneli lozinku adresu");
            return;
        }
        else
        {
            lozinka = inputLozinka.text;
        }
        logingin = true;
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        StartCoroutine(logIn(email, lozinka));
    }

    [System.Obsolete]
    private IEnumerator logIn(string email, string lozinka)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("lozinka", lozinka);

        //Svi parametri se prosledjuju u Post
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/prijava", form))
        {
            www.timeout = 8;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
                logingin = false;
            }
            else
            {
                string resivedMessage = www.downloadHandler.text;
                // An empty JSON array means no user matched the email and lozinka.
                if (resivedMessage == "[]")
                {
                    globalScript.instance.showOkMessage("System message", "Pogresan email ili lozinka");
                    globalScript.instance.stopLoadingTextAnimatio();
                    logingin = false;
                    yield break;

                }
                else
                {
                    // Strips the array brackets from a one-element reply, e.g. [{"id":1}] becomes
                    // {"id":1}; the parse then replaces korisnik entirely.
                    resivedMessage = resivedMessage.Remove(0, 1);
                    resivedMessage = resivedMessage.Remove(resivedMessage.Length - 1, 1);
                    globalScript.instance.korisnik = JsonUtility.FromJson<globalScript.Korisnik>(resivedMessage);
                }

                globalScript.instance.stopLoadingTextAnimatio();
                // The credentials are saved before the rola check, so an unknown rola resets
                // LoggedIn but keeps the saved email and lozinka.
                PlayerPrefs.SetInt("LoggedIn", 1);
                PlayerPrefs.SetString("email", email);
                PlayerPrefs.SetString("lozinka", lozinka);

                if (globalScript.instance.korisnik.rola == "admin")
                {
                    StartCoroutine(getReadyForAdmin());
                }
                else if (globalScript.instance.korisnik.rola == "poslodavac")
                {
                    StartCoroutine(getReadyForPoslodavac());
                }
                else if (globalScript.instance.korisnik.rola == "radnik")
                {
                    StartCoroutine(getReadyForRadnik());
                }
                else
                {
                    PlayerPrefs.SetInt("LoggedIn", 0);
                    globalScript.instance.showOkMessage("System message", "Nepoznata rola,javite se administratoru");
                }
                // This is cleared as soon as the getReady coroutine starts, not when it finishes.
                logingin = false;
            }

        }
    }

    /// <summary>
    /// Fetches every poslodavac for the admin panel and loads adminPanel on every path, including
    /// errors. On "[]" korisnik.poslodavci keeps whatever the login reply held.
    /// </summary>
    private IEnumerator getReadyForAdmin()
    {

        using (UnityWebRequest www = UnityWebRequest.Get("http://127.0.0.1:3333/admin"))
        {
            www.timeout = 8;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }
            else
            {
                string response = www.downloadHandler.text;
                if (response == "[]")
                {
                    globalScript.instance.showOkMessage("System message", "Nema registrovanih korisnika");
                    globalScript.instance.stopLoadingTextAnimatio();
                }


                else
                {
                    // Wrapped so JsonUtility can read the top-level array: [...] becomes
                    // {"poslodavci":[...]}, matching adminPom.
                    response = "{\"poslodavci\":" + response + "}";
                    adminPom admin = JsonUtility.FromJson<adminPom>(response);
                    globalScript.instance.korisnik.poslodavci = admin.poslodavci;
                }

            }
            SceneManager.LoadScene("adminPanel");
        }
    }

    /// <summary>
    /// Posts the user's ime_firme to get that firm's radnici, and loads poslodavacPanel whether or
    /// not the request succeeded.
    /// </summary>
    private IEnumerator getReadyForPoslodavac()
    {
        //Zavrsi sve potrebno za psolodavca da vidis njegove poslavljene zadatke tj da se ucitaju
        //Send ime firme
        WWWForm form = new WWWForm();

        form.AddField("ime_firme", globalScript.instance.korisnik.ime_firme);
        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/poslodavac", form))
        {

            www.timeout = 8;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();

            }
            else
            {
                string vrednost = www.downloadHandler.text;
                if (vrednost == "[]")
                {
                    globalScript.instance.showOkMessage("System message", "Nema registrovanih radnika");
                    globalScript.instance.stopLoadingTextAnimatio();
                }
                else
                {
                    vrednost = "{\"radnici\":" + vrednost + "}";

                    poslodavacPom poslodavac = JsonUtility.FromJson<poslodavacPom>(vrednost);

                    globalScript.instance.korisnik.radnici = poslodavac.radnici;
                }
            }
            SceneManager.LoadScene("poslodavacPanel");
        }
    }

    /// <summary>
    /// Posts the user's id, and the reply is read through the same radnici wrapper. Only a
    /// non-empty reply opens radnikPanel; "[]" loads build index 1, and a failed request stays on
    /// the login scene.
    /// </summary>
    private IEnumerator getReadyForRadnik()
    {
        WWWForm form = new WWWForm();

        form.AddField("korisnik_id", globalScript.instance.korisnik.id);
        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/radnik", form))
        {

            www.timeout = 8;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();

            }
            else
            {
                string vrednost = www.downloadHandler.text;
                if (vrednost == "[]")
                {
                    globalScript.instance.showOkMessage("System message", "Doslo je do greske pri ucitavanju podataka");
                    SceneManager.LoadScene(1);
                    globalScript.instance.stopLoadingTextAnimatio();
                }
                else
                {
                    vrednost = "{\"radnici\":" + vrednost + "}";

                    poslodavacPom poslodavac = JsonUtility.FromJson<poslodavacPom>(vrednost);

                    globalScript.instance.korisnik.radnici = poslodavac.radnici;
                    SceneManager.LoadScene("radnikPanel");
                }
            }

        }
    }
    /// <summary>
    /// Wrapper classes for JsonUtility; each field name has to equal the key added when the reply
    /// is wrapped ("poslodavci" or "radnici").
    /// </summary>
    private class adminPom
    {
        public System.Collections.Generic.List<globalScript.Poslodavac> poslodavci;
    }

    private class poslodavacPom
    {
        public System.Collections.Generic.List<globalScript.Radnik> radnici;
    }
}
