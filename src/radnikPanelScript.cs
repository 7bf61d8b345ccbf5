using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.SceneManagement;

public class radnikPanelScript : MonoBehaviour
{
    //singleton
    public static radnikPanelScript instance;
    #region Atributi
    //atributi za prikaz satnica
    [Header("Prikazi satnice")]
    //prikaz satnica je izvrsen tako sto se novi prefabovi sa svim tekstovima ubacuju u ugnjezden panel unutar scrollview
    [SerializeField] GameObject satnicaPrefab;
    [SerializeField] GameObject satnicaKontejner;

    //atributi za izmenje informacija o korisniku
    [Header("Izmeni licne informacije")]
    [SerializeField] GameObject informacijeGO;
    //svi na redu imaju svrhu da odgovaraju informacijama koje se nalaze na ovoj activnoj sceni
    //spadaju u grupu informacija o korisniku
    [SerializeField] TMP_InputField inputIme;
    [SerializeField] TMP_InputField inputPrezime;
    [SerializeField] TMP_InputField inputEmail;
    [SerializeField] TMP_InputField inputLozinka;
    [SerializeField] TMP_InputField inputBrojTelefona;
    [SerializeField] TMP_InputField inputImeFirme;
    [SerializeField] TMP_InputField inputSatnica;
    //klasa izmeni satnicu treba za pokretanje prozora za unosom satnica
    public IzmeniSatnicuScript iss;
    #endregion

    private void Awake()
    {
        //instanciranje singltona
        instance = this;
    }
    IEnumerator Start()
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        //kreiranje WWWForm i unosenje inicijalnih podataka
        WWWForm form = new WWWForm();
        form.AddField("id", globalScript.instance.korisnik.id);
        //slanje podataka i citanje statusa jer se proverava da li je odgovor serveaj Ok ili ne
        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/ucitajSatnice", form))
        {
            www.timeout = 8;
            yield return www.SendWebRequest();
            //radi osvetljavanja srecnog slucaja na serveru se stalno salju u odgovor gresaka reci koje se pregledljavaju sa if-ovima
            if (www.isNetworkError || www.isHttpError)
            {
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }
            //inicijalni status je dobar sada pregled u okviru ove skripte i ishod odgovora servera
            else
            {
                string responseMessage = www.downloadHandler.text;
                // The server sends "[]" when there are no rows, so that exact text is treated as
                // empty and nothing is instantiated.
                if (responseMessage == "[]")
                {
                    globalScript.instance.showOkMessage("System message", "Nema upisanih satnica za izabranog radnika");
                    globalScript.instance.stopLoadingTextAnimatio();
                }
                else
                {
                    //json tip se parsira sa \"satnice\": i klasom root ukoliko je potrebno da se parsiraju sve naredne klase 
                    //nosi oznaku
                    //[System.Serializable]
                    //koja oznacava da se klasa moze serijalizovati
                    responseMessage = "{\"satnice\":" + responseMessage + "}";
                    Root root = JsonUtility.FromJson<Root>(responseMessage);
                    // korisnik must already hold at least one entry in radnici; the loaded rows
                    // replace index 0's list.
                    globalScript.instance.korisnik.radnici[0].satnice = root.satnice;
                    prikaziSatnice();
                }
            }
            // The animation is stopped here as well, so every branch ends with it off.
            globalScript.instance.stopLoadingTextAnimatio();
        }
    }
    //prikaz svih satnica
    void prikaziSatnice()
    {
        foreach (var item in globalScript.instance.korisnik.radnici[0].satnice)
        {
            //instanciranje prefaba svake satnice i setovanje svih vrednosti na odgovarajuce za tmp porlja
            var GO = Instantiate(satnicaPrefab, satnicaKontejner.transform);
            GO.transform.SetParent(satnicaKontejner.transform);
            prikazSatnicaScript satnica = GO.GetComponent<prikazSatnicaScript>();
            satnica.datum = item.datum;
            // sati_od_do must contain '/', as in "08:00/16:30". Otherwise s[1] throws, and each
            // half must fit the "HH:MM" format that set() reads.
            string[] s = item.sati_od_do.Split(new char[] { '/' });
            satnica.pocetakSati = s[0];
            satnica.krajSati = s[1];
            satnica.satnica = item.satnica;
            satnica.status = item.status;
            satnica.id = item.id;
            // set() is called last because it reads every field assigned above.
            satnica.set();
        }
    }
    //logika za akciju iza dugmeta IZMENI LICNE INFORMACIJE
    public void prikaziInformacije()
    {
        informacijeGO.SetActive(true);
        //setovanje svih input polja na panelu izmeni lic info
        inputIme.text = globalScript.instance.korisnik.ime;
        inputPrezime.text = globalScript.instance.korisnik.prezime;
        inputEmail.text = globalScript.instance.korisnik.email;
        inputLozinka.text = globalScript.instance.korisnik.lozinka;
        inputBrojTelefona.text = globalScript.instance.korisnik.radnici[0].broj_telefona;
        inputImeFirme.text = globalScript.instance.korisnik.ime_firme;
        inputSatnica.text = globalScript.instance.korisnik.radnici[0].satnica;
    }
    //funkcionalnost za izmenu informacija
    public void izmeniInformacije()
    {
        //grupni ifovi za proveru autenticnosti unosa
        if (string.IsNullOrEmpty(inputIme.text))
        {
            globalScript.instance.showOkMessage("System info", "Unesite ime");
            return;
        }
        if (string.IsNullOrEmpty(inputPrezime.text))
        {
            globalScript.instance.showOkMessage("System info", "Unesite prezime");
            return;
        }
        if (string.IsNullOrEmpty(inputEmail.text))
        {
            globalScript.instance.showOkMessage("System info", "Unesite email");
            return;
        }
        if (string.IsNullOrEmpty(inputLozinka.text))
        {
            globalScript.instance.showOkMessage("System info", "Unesite lozinku");
            return;
        }
        if (string.IsNullOrEmpty(inputBrojTelefona.text))
        {
            globalScript.instance.showOkMessage("System info", "Unesite broj telefona");
            return;
        }
        bool isEmail = false;
        // The email check only requires an '@' somewhere in the text, so "a@" passes.
        for (int i = 0; i < inputEmail.text.Length; i++)
        {
            if (inputEmail.text[i] == '@')
            {
                isEmail = true;
                break;
            }
        }
        if (!isEmail)
        {
            globalScript.instance.showOkMessage("System message", "Unesite ispravni email");
            return;
        }
        // The request runs only after every check above has passed.
        StartCoroutine(izmeniKorisnika());
    }
    //izjestavanje se javlja ukoliko je email ili lozinka vec u uptebi tj.postoje u bazi
    IEnumerator izmeniKorisnika()
    {
        //jednostavan WWWform request koji daje ulaze u html sledi
        //nakon toga se cita odgovor stanje logike u okviru html i unity-a
        WWWForm form = new WWWForm();
        form.AddField("id", globalScript.instance.korisnik.id);
        form.AddField("ime", inputIme.text);
        form.AddField("prezime", inputPrezime.text);
        form.AddField("email", inputEmail.text);
        form.AddField("lozinka", inputLozinka.text);
        form.AddField("broj_telefona", inputBrojTelefona.text);
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/radnik/izmeniInformacije", form))
        {
            // Timeout is in seconds, two more than the load and payment requests.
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
                string responseMessage = www.downloadHandler.text;
                globalScript.instance.stopLoadingTextAnimatio();
                if (responseMessage == "Uspesno")
                {
                    globalScript.instance.showOkMessage("System info", "Licni podaci uspesno izmenjeni");
                    // Stored email and password are updated only after the server confirms, then
                    // scene 1 is reloaded.
                    PlayerPrefs.SetString("email", inputEmail.text);
                    PlayerPrefs.SetString("lozinka", inputLozinka.text);
                    SceneManager.LoadScene(1);
                }
                else
                {
                    // Any other reply is shown to the user as is, such as an email or password
                    // already in use.
                    globalScript.instance.showOkMessage("System info", responseMessage);
                    globalScript.instance.stopLoadingTextAnimatio();
                }
            }
        }
    }
    /// <summary>
    /// Serializable is required for JsonUtility to fill the list, and the field name must stay
    /// satnice to match the wrapper key.
    /// </summary>
    [System.Serializable]
    public class Root
    {
        public List<globalScript.Satnice> satnice;
    }
}
