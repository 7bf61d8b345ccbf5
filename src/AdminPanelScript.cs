/*
 * Drives the admin screen that lists poslodavac firms and adds, edits and deletes them. Start
 * builds one ZaposleniScipt row per entry in globalScript.instance.korisnik.poslodavci. A single
 * form panel (korisnikInformacije) serves both adding and editing: PrikaziInformacije clears or
 * fills the inputs and sets the button label to "Dodaj" or "Izmeni", and dodajKorisnika reads that
 * label to choose dodajPoslodavca or izmeniPoslodavca. After a successful add, edit or delete,
 * refleshData fetches the full list again, replaces the global list and reloads the active scene,
 * so Start rebuilds every row from fresh data.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class AdminPanelScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened panel; ZaposleniScipt rows reach
    /// PrikaziInformacije and obrisiKorisnika through it.
    /// </summary>
    public static AdminPanelScript instance;
    /// <summary>
    /// Parent transform for the generated firm rows.
    /// </summary>
    public GameObject kontent;
    public GameObject radnikItemPrefab;

    [Header("Korisnik informacije")]
    [SerializeField] private GameObject korisnikInformacije;
    [SerializeField] private TMP_InputField inputIme;
    [SerializeField] private TMP_InputField inputPrezime;
    [SerializeField] private TMP_InputField inputEmail;
    [SerializeField] private TMP_InputField inputLozinka;
    [SerializeField] private TMP_InputField inputImeFirme;
    [SerializeField] private TMP_InputField inputMozeDaKoristi;
    [SerializeField] private TextMeshProUGUI dugmeTekst;
    /// <summary>
    /// Firm name that PrikaziInformacije loaded for editing; izmeniPoslodavca sends it as
    /// ime_firme_staro next to the possibly edited ime_firme. It is only assigned in edit mode, so
    /// in add mode it keeps the name from the last edit.
    /// </summary>
    string ime_firme_staro;

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Rows are built only here, so the list is refreshed by reloading the scene rather than by
        // updating rows in place.
        for (int i = 0; i < globalScript.instance.korisnik.poslodavci.Count; i++)
        {
            GameObject poslodavac = Instantiate(radnikItemPrefab, kontent.transform);
            poslodavac.transform.SetParent(kontent.transform);
            ZaposleniScipt skripta = poslodavac.GetComponent<ZaposleniScipt>();

            skripta.ime_firme = globalScript.instance.korisnik.poslodavci[i].ime_firme;
            skripta.moze_da_koristi = globalScript.instance.korisnik.poslodavci[i].moze_da_koristi;
            // postavi copies ime_firme and moze_da_koristi into the row's inputs, so it has to run
            // after both fields are assigned.
            skripta.postavi();
        }
    }

    /// <summary>
    /// Opens the form in add mode: empty inputs and the "Dodaj" label.
    /// </summary>
    public void PrikaziDodajKorisnika()
    {
        StartCoroutine(PrikaziInformacije(false));
    }

    /// <summary>
    /// Checks run in order, and the first failing check shows its message and returns. lozinka is
    /// the only field not required here.
    /// </summary>
    public void dodajKorisnika()
    {
        if (string.IsNullOrEmpty(inputIme.text))
        {
            globalScript.instance.showOkMessage("System message", "Unesi ime");
            return;
        }
        if (string.IsNullOrEmpty(inputPrezime.text))
        {
            globalScript.instance.showOkMessage("System message", "Unesi prezime");
            return;
        }
        if (string.IsNullOrEmpty(inputEmail.text))
        {
            globalScript.instance.showOkMessage("System message", "Unesi email");
            return;
        }
        if (string.IsNullOrEmpty(inputImeFirme.text))
        {
            globalScript.instance.showOkMessage("System message", "Unesi ime firme");
            return;
        }
        // Only the exact text "0" or "1" passes; "2", " 1" or "true" are rejected.
        if (string.IsNullOrEmpty(inputMozeDaKoristi.text) || (inputMozeDaKoristi.text != "1" && inputMozeDaKoristi.text != "0"))
        {
            globalScript.instance.showOkMessage("System message", "Unesi 0 ili 1 da li korisnik moze da koristi");
            return;
        }

        // The email check only requires an '@' somewhere: "a@" passes, "ab.c" fails.
        bool emailValid = false;
        for (int i = 0; i < inputEmail.text.Length; i++)
        {
            if (inputEmail.text[i] == '@')
            {
                emailValid = true;
                break;
            }
        }
        if (!emailValid)
        {
            globalScript.instance.showOkMessage("System message", "Unesite ispravni email");
            return;
        }

        // The shared loading animation starts before the branch; each request coroutine stops it
        // once the server replies.
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        // The label is the mode switch: PrikaziInformacije(false) sets "Dodaj", and a successful
        // load in PrikaziInformacije(true) sets "Izmeni".
        if (dugmeTekst.text == "Dodaj")
        {
            StartCoroutine(dodajPoslodavca());
        }
        else if (dugmeTekst.text == "Izmeni")
        {
            StartCoroutine(izmeniPoslodavca());
        }
    }


    /// <summary>
    /// Posts the six form fields. Only a reply body of exactly "Uspesno" counts as success; any
    /// other body is shown to the user verbatim.
    /// </summary>
    private IEnumerator dodajPoslodavca()
    {
        WWWForm form = new WWWForm();
        form.AddField("ime", inputIme.text);
        form.AddField("prezime", inputPrezime.text);
        form.AddField("email", inputEmail.text);
        form.AddField("lozinka", inputLozinka.text);
        form.AddField("ime_firme", inputImeFirme.text);
        form.AddField("moze_da_koristi", inputMozeDaKoristi.text);

        // timeout is in seconds; a request that runs longer is reported through the error branch.
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/admin/dodajPoslodavca", form))
        {
            www.timeout = 10;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }
            else
            {
                string vracenaPoruka = www.downloadHandler.text;

                // The animation is stopped when the reply arrives and started again only on
                // success, to cover the refresh.
                globalScript.instance.stopLoadingTextAnimatio();
                if (vracenaPoruka == "Uspesno")
                {
                    globalScript.instance.showOkMessage("System info", "Poslodavac uspesno dodat");
                    StartCoroutine(globalScript.instance.loadingTextAnimation());
                    /*Nova poslodavac je uspesno dodat,sad da svi podaci o firmama ponovo upisu u global i da se refleshuje AdminPanel*/
                    StartCoroutine(refleshData());
                }
                else
                {
                    globalScript.instance.showOkMessage("System info", vracenaPoruka);
                }
            }
        }

    }

    /// <summary>
    /// Waits two seconds, fetches every firm, replaces the global list, waits two more seconds and
    /// reloads the active scene. The reload runs on every path, including a failed request, so the
    /// panel is always rebuilt from whatever the global list holds.
    /// </summary>
    private IEnumerator refleshData()
    {
        yield return new WaitForSeconds(2);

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
                string vracenaPoruka = www.downloadHandler.text;

                // An empty JSON array means no firms exist; the list is cleared so the reloaded
                // panel shows no rows.
                if (vracenaPoruka == "[]")
                {
                    /*Nema registrovanih firmi u bazi*/
                    globalScript.instance.showOkMessage("System message", "Nema registrovanih korisnika");
                    globalScript.instance.stopLoadingTextAnimatio();
                    globalScript.instance.korisnik.poslodavci.Clear();
                }
                else
                {
                    // JsonUtility cannot parse a top-level array, so the reply is wrapped in an
                    // object whose key matches Root's field, e.g. [{"ime_firme":"A"}] becomes
                    // {"poslodavci":[{"ime_firme":"A"}]}.
                    vracenaPoruka = "{\"poslodavci\":" + vracenaPoruka + "}";
                    Root root = JsonUtility.FromJson<Root>(vracenaPoruka);

                    globalScript.instance.korisnik.poslodavci.Clear();
                    globalScript.instance.korisnik.poslodavci = root.poslodavci;
                }
            }
            yield return new WaitForSeconds(2);
            globalScript.instance.stopLoadingTextAnimatio();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// Started by a ZaposleniScipt row once the user confirms. Posts only ime_firme, so the server
    /// is given the firm name as the key for the record.
    /// </summary>
    public IEnumerator obrisiKorisnika(string ime_firme)
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        WWWForm form = new WWWForm();
        form.AddField("ime_firme", ime_firme);

        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/admin/obrisiPoslodavca", form))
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
                string received_Message = www.downloadHandler.text;

                globalScript.instance.stopLoadingTextAnimatio();
                if (received_Message == "Uspesno")
                {
                    StartCoroutine(globalScript.instance.loadingTextAnimation());
                    globalScript.instance.showOkMessage("System info", "Poslodavac uspesno obrisan");

                    // Unlike add and edit, which start refleshData and return, this waits for the
                    // refresh and the scene reload to finish.
                    yield return StartCoroutine(refleshData());
                }
                else
                {
                    globalScript.instance.showOkMessage("System info", received_Message);
                }
            }
        }
    }

    /// <summary>
    /// With popuniInformacije true, loads one firm by ime_firme, fills the inputs and switches to
    /// edit mode. With false, clears the inputs for add mode. The panel becomes visible only when
    /// the coroutine reaches its end, so either early yield break leaves it hidden.
    /// </summary>
    public IEnumerator PrikaziInformacije(bool popuniInformacije, string ime_firme = "")
    {
        if (popuniInformacije)
        {
            StartCoroutine(globalScript.instance.loadingTextAnimation());
            WWWForm form = new WWWForm();
            form.AddField("ime_firme", ime_firme);

            //Svi parametri se prosledjuju u Post
            using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/admin/ucitajPodatkeOPoslodavcu", form))
            {
                www.timeout = 10;

                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    globalScript.instance.showOkMessage("System message", www.error);
                    globalScript.instance.stopLoadingTextAnimatio();
                    yield break;
                }
                else
                {
                    string vracenaPoruka = www.downloadHandler.text;

                    // A reply under ten characters is treated as a failure; for example, "[]" (two
                    // characters) means no firm matched.
                    if (vracenaPoruka.Length < 10)
                    {
                        globalScript.instance.showOkMessage("System message", "Doslo je do greske,pokusajte kasnije ili se javite administratoru");
                        globalScript.instance.stopLoadingTextAnimatio();
                        yield break;
                    }
                    else
                    {
                        // The reply is a one-element JSON array, and removing the first and last
                        // characters leaves the object: [{"ime":"A"}] becomes {"ime":"A"}.
                        vracenaPoruka = vracenaPoruka.Remove(vracenaPoruka.Length - 1, 1);
                        vracenaPoruka = vracenaPoruka.Remove(0, 1);

                        // pretplacen_do is parsed but is not placed in any input.
                        Podaci podaci = JsonUtility.FromJson<Podaci>(vracenaPoruka);

                        inputIme.text = podaci.ime;
                        inputPrezime.text = podaci.prezime;
                        inputEmail.text = podaci.email;
                        inputLozinka.text = podaci.lozinka;
                        inputImeFirme.text = podaci.ime_firme;
                        inputMozeDaKoristi.text = podaci.moze_da_koristi;
                        // The old name comes from the argument, not the reply, so it matches the
                        // key the row passed in.
                        ime_firme_staro = ime_firme;

                        dugmeTekst.text = "Izmeni";
                        globalScript.instance.stopLoadingTextAnimatio();
                    }
                }
            }
        }
        else
        {
            inputIme.text = "";
            inputPrezime.text = "";
            inputEmail.text = "";
            inputLozinka.text = "";
            inputImeFirme.text = "";
            inputMozeDaKoristi.text = "";

            dugmeTekst.text = "Dodaj";
        }
        korisnikInformacije.SetActive(true);
    }

    /// <summary>
    /// Same request as dodajPoslodavca with ime_firme_staro added; it then handles the reply and
    /// the refresh the same way.
    /// </summary>
    private IEnumerator izmeniPoslodavca()
    {
        WWWForm form = new WWWForm();
        form.AddField("ime", inputIme.text);
        form.AddField("prezime", inputPrezime.text);
        form.AddField("email", inputEmail.text);
        form.AddField("lozinka", inputLozinka.text);
        form.AddField("ime_firme", inputImeFirme.text);
        form.AddField("moze_da_koristi", inputMozeDaKoristi.text);
        form.AddField("ime_firme_staro", ime_firme_staro);

        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/admin/izmeniPoslodavca", form))
        {
            www.timeout = 10;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }
            else
            {
                string vracenaPoruka = www.downloadHandler.text;

                globalScript.instance.stopLoadingTextAnimatio();
                if (vracenaPoruka == "Uspesno")
                {
                    globalScript.instance.showOkMessage("System info", "Poslodavac uspesno izmenjen");
                    StartCoroutine(globalScript.instance.loadingTextAnimation());
                    StartCoroutine(refleshData());
                }
                else
                {
                    globalScript.instance.showOkMessage("System info", vracenaPoruka);
                }
            }
        }

    }

    /// <summary>
    /// Wrapper that lets JsonUtility read the list; the field name has to equal the key added in
    /// refleshData.
    /// </summary>
    private class Root
    {
        public System.Collections.Generic.List<globalScript.Poslodavac> poslodavci;
    }

    /// <summary>
    /// JsonUtility maps JSON keys to fields by name, so these names have to match the keys the
    /// server sends. moze_da_koristi is kept as text, the same "0"/"1" string shown in the input.
    /// </summary>
    private class Podaci
    {
        public string ime;
        public string prezime;
        public string email;
        public string lozinka;
        public string ime_firme;
        public string pretplacen_do;
        public string moze_da_koristi;
    }
}
