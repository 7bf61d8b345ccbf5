/*
 * Drives the employer panel: it lists the employer's workers from globalScript.instance.korisnik,
 * adds a worker, changes a worker's satnica, edits the employer's own data, assigns a time range
 * to selected workers and shows a worker's satnice. Button handlers validate the input fields and,
 * when they pass, start a coroutine that posts a WWWForm to the backend and compares the reply
 * with the exact text Uspesno. On success most flows restart the loading text and run refleshData.
 * refleshData downloads the worker list again, stores it in korisnik.radnici and reloads the
 * active scene, so Start rebuilds the rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Net.Mail;

public class poslodavacPanelScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; prihvatiIzmeniScript uses it to reach iss when the logged-in role is
    /// poslodavac.
    /// </summary>
    public static poslodavacPanelScript instance;

    [SerializeField]
    private GameObject radnikItemPrefab;
    [SerializeField]
    private GameObject kontent;

    [SerializeField]
    private GameObject radnikInformacije;
    [Header("Dodaj radnika")]
    [SerializeField]
    private TextMeshProUGUI dugmeTekst;
    [SerializeField]
    private TMP_InputField inputIme;
    [SerializeField]
    private TMP_InputField inputPrezime;
    [SerializeField]
    private TMP_InputField inputEmail;
    [SerializeField]
    private TMP_InputField inputLozinka;
    [SerializeField]
    private TMP_InputField inputBrojTelefona;
    [SerializeField]
    private TMP_InputField inputImeFirme;
    [SerializeField]
    private TMP_InputField inputSatnica;



    [Header("Izmeni licne informacije")]
    [SerializeField]
    private GameObject izmeniPodatkeGo;
    [SerializeField]
    private TMP_InputField izmeniIme;
    [SerializeField]
    private TMP_InputField izmeniPrezime;
    [SerializeField]
    private TMP_InputField izmeniEmail;
    [SerializeField]
    private TMP_InputField izmeniLozinku;
    [SerializeField]
    private TMP_InputField izmeniImeFirme;

    [Header("Unos satnice")]
    [SerializeField]
    private GameObject unosSatnice;
    [SerializeField]
    private TMP_InputField pocetakSati,pocetakMinuti,krajSati,krajMinuti;
    

    [Header("Prikazi satnice")]
    [SerializeField]
    private GameObject prikaziSatnice;
    [SerializeField]
    private GameObject satnicaPrefab;
    [SerializeField]
    private GameObject satnicaKontejner;


    //ovde ide id korisnika i ovo je int

    private int korisnikId;

    public GameObject checkedAllGo;

    /// <summary>
    /// prihvatiIzmeniScript.izmeni copies a satnica id into this and then activates its object.
    /// </summary>
    public IzmeniSatnicuScript iss;
    

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Assumes korisnik.radnici is already filled. Each worker gets one row, and the row's
    /// RadnikScript receives a copy of the worker's fields before postavi() runs. Each row is kept
    /// in listaRadnika, which select-all uses and which upisisatnicu searches for each worker's
    /// satnica.
    /// </summary>
    void Start()
    {

        //prikazuju se svi raspolozivi radnici i popunjava se lista id-eva u slucaju da se oni brisu

        for (int i = 0; i < globalScript.instance.korisnik.radnici.Count; i++)
        {
            GameObject temp = Instantiate(radnikItemPrefab, kontent.transform);
            temp.transform.SetParent(kontent.transform);
            listaRadnika.Add(temp);

            RadnikScript radnikScript = temp.GetComponent<RadnikScript>();
            radnikScript.ime = globalScript.instance.korisnik.radnici[i].ime;
            radnikScript.id = globalScript.instance.korisnik.radnici[i].id;
            radnikScript.prezime = globalScript.instance.korisnik.radnici[i].prezime;
            radnikScript.email = globalScript.instance.korisnik.radnici[i].email;
            radnikScript.lozinka = globalScript.instance.korisnik.radnici[i].lozinka;
            radnikScript.broj_telefona = globalScript.instance.korisnik.radnici[i].broj_telefona;
            radnikScript.ime_firme = globalScript.instance.korisnik.radnici[i].ime_firme;
            radnikScript.satnica = globalScript.instance.korisnik.radnici[i].satnica;
            radnikScript.postavi();


        }
    }

    /// <summary>
    /// Opens the worker form empty, in add mode.
    /// </summary>
    public void PrikaziDodajRadnika(){
        PrikaziInformacije(false);
    }

    /// <summary>
    /// Fills the edit form from the current korisnik values, including the stored password as plain
    /// text, before showing it.
    /// </summary>
    public void prikaziIzmeniPodatke(){
        this.izmeniIme.text = globalScript.instance.korisnik.ime;
        this.izmeniPrezime.text = globalScript.instance.korisnik.prezime;
        this.izmeniEmail.text = globalScript.instance.korisnik.email;
        this.izmeniLozinku.text = globalScript.instance.korisnik.lozinka;
        this.izmeniImeFirme.text = globalScript.instance.korisnik.ime_firme;
        this.izmeniPodatkeGo.SetActive(true);
    }

    /// <summary>
    /// Checks the fields in form order and stops at the first empty one, so each click shows at
    /// most one message.
    /// </summary>
    public void izmeniPodatke(){
        if(string.IsNullOrEmpty(this.izmeniIme.text))
        {
            globalScript.instance.showOkMessage("System info","Unesi ime");
            return;
        }
        if(string.IsNullOrEmpty(this.izmeniPrezime.text))
        {
            globalScript.instance.showOkMessage("System info","Unesi prezime");
            return;
        }
        if(string.IsNullOrEmpty(this.izmeniEmail.text))
        {
            globalScript.instance.showOkMessage("System info","Unesi email");
            return;
        }
        if(string.IsNullOrEmpty(this.izmeniLozinku.text))
        {
            globalScript.instance.showOkMessage("System info","Unesi lozinku");
            return;
        }
         if(string.IsNullOrEmpty(this.izmeniImeFirme.text))
        {
            globalScript.instance.showOkMessage("System info","Unesi ime firme");
            return;
        }
        //formatiranje email
        bool emailValid = false;
        // The only email rule is that an @ appears somewhere: "a@" passes and "ab.com" fails.
        for (int i = 0; i < this.izmeniEmail.text.Length; i++)
        {
            if(this.izmeniEmail.text[i]=='@'){
                emailValid = true;
                break;
            }
        }
        if(!emailValid)
        {
            globalScript.instance.showOkMessage("System message","Unesite ispravni email");
            return;
        }

        StartCoroutine(this.izmenipodatke());


    }
    /// <summary>
    /// In fill mode the worker is matched by email and its id is kept in korisnikId for
    /// izmeniradnika. Only satnica stays editable, because that is all izmeniradnika sends, so the
    /// asterisks in the password box are never sent. If no worker matches, the fields and button
    /// label keep whatever they held before. In add mode the firm name comes from the logged-in
    /// employer and is locked. dugmeTekst is also the mode flag that dodajRadnika reads.
    /// </summary>
    public void PrikaziInformacije(bool popuniInformacije, string email = "")
    {
       if (popuniInformacije==true)
       {
            //ovde umecu klasu ili prikazu informacije da bih ostalo zapamcene sa bekenda
            
            for (int i = 0; i < globalScript.instance.korisnik.radnici.Count; i++)
            {
                if(globalScript.instance.korisnik.radnici[i].email == email)
                {
                    this.korisnikId = globalScript.instance.korisnik.radnici[i].id;
                    inputIme.text = globalScript.instance.korisnik.radnici[i].ime;
                    inputIme.interactable = false;
                    inputEmail.text = globalScript.instance.korisnik.radnici[i].email;
                    inputEmail.interactable = false;
                    inputPrezime.text = globalScript.instance.korisnik.radnici[i].prezime;
                    inputPrezime.interactable = false;
                    inputLozinka.text = "********";
                    inputLozinka.interactable = false;
                    inputBrojTelefona.text = globalScript.instance.korisnik.radnici[i].broj_telefona;
                    inputBrojTelefona.interactable = false;
                    inputImeFirme.text = globalScript.instance.korisnik.radnici[i].ime_firme;
                    inputImeFirme.interactable = false;
                    inputSatnica.text = globalScript.instance.korisnik.radnici[i].satnica;
                    inputSatnica.interactable = true;
                    dugmeTekst.text = "Izmeni";
                    
                    
                }
            }
       }
       else
       {
          inputIme.text = "";
          inputIme.interactable = true;
          inputPrezime.text = "";
          inputPrezime.interactable = true;
          inputEmail.text = "";
          inputEmail.interactable = true;
          inputLozinka.text = "";
          inputLozinka.interactable = true;
          inputBrojTelefona.text = "";
          inputBrojTelefona.interactable = true;
          inputImeFirme.text = globalScript.instance.korisnik.ime_firme;
          inputImeFirme.interactable = false;
          inputSatnica.text = "";
          inputSatnica.interactable = true;
          dugmeTekst.text = "Dodaj";

       }

       this.radnikInformacije.SetActive(true);
    }

    /// <summary>
    /// Every field is required even in Izmeni mode, where they are already filled and locked.
    /// </summary>
    public void dodajRadnika()
    {
        //neka proverava da li su uneta svih polja
        if(string.IsNullOrEmpty(inputIme.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi ime");
            return;
        }
        if(string.IsNullOrEmpty(inputPrezime.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi prezime");
            return;
        }
        if(string.IsNullOrEmpty(inputEmail.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi email");
            return;
        }
        if(string.IsNullOrEmpty(inputLozinka.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi lozinku");
            return;
        }
        if(string.IsNullOrEmpty(inputBrojTelefona.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi broj telefona");
            return;
        }
        if(string.IsNullOrEmpty(inputImeFirme.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi ime firme");
            return;
        }
        if(string.IsNullOrEmpty(inputSatnica.text)==true)
        {
            globalScript.instance.showOkMessage("System message","Unesi satnicu");
            return;
        }
        
        //formatiranje email
        bool emailValid = false;
        for (int i = 0; i < inputEmail.text.Length; i++)
        {
            // Same single-@ rule as in izmeniPodatke; the first @ found ends the scan.
            if(inputEmail.text[i]=='@'){
                emailValid = true;
                break;
            }
        }
        if(!emailValid)
        {
            globalScript.instance.showOkMessage("System message","Unesite ispravni email");
            return;
        }
        //kraj mog formatiranja

        //da ne bi bile negativne vrednosti neke satnice
        if(int.Parse(inputSatnica.text)<0)
        {
            // int.Parse accepts only whole-number text, so input such as 12.5 or abc throws before
            // this message can be shown.
            globalScript.instance.showOkMessage("System message","Satnica mora da bude veca od 0");
            return;
        }


        //ovde salje podatke bekendu
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        // The label set by PrikaziInformacije selects the request: Dodaj adds a new worker, and
        // Izmeni updates the worker stored in korisnikId. Whichever coroutine runs stops the
        // loading text started just above.
        if(dugmeTekst.text=="Dodaj")
        {
            StartCoroutine(this.dodajradnika());
        }
        else if(dugmeTekst.text == "Izmeni")
        {
            StartCoroutine(this.izmeniradnika(this.korisnikId));
        }
        
        
        

        
    }
    //lista ovde sacuva sve radnike
    private List<GameObject> listaRadnika = new List<GameObject>();
    /// <summary>
    /// Rows built by prikaziSatnie; they are destroyed and the list is cleared each time it runs.
    /// </summary>
    private List<GameObject> listaSatnica = new List<GameObject>();
    /// <summary>
    /// Ids of the selected workers; prikaziUpisSatnice requires at least one, and upisisatnicu
    /// sends all of them.
    /// </summary>
    [HideInInspector]
    public List<int> idSelektovanihRadnika= new List<int>();

    /// <summary>
    /// Toggles checkedAllGo and pushes its new state to every row, so a first press selects all and
    /// a second clears all.
    /// </summary>
    public void odaberiSveRadnike()
    {
        if (checkedAllGo.activeSelf==true)
        {
            this.checkedAllGo.SetActive(false);
            foreach (GameObject item in listaRadnika)
            {
                item.GetComponent<RadnikScript>().odaberiSve(false);
            }

            
        }
        else{


             this.checkedAllGo.SetActive(true);
             foreach (GameObject item in listaRadnika)
            {
                item.GetComponent<RadnikScript>().odaberiSve(true);
            }
        }
    }

    /// <summary>
    /// Keeps the time-entry form closed until at least one worker is selected, which upisisatnicu
    /// relies on when it trims the trailing commas.
    /// </summary>
    public void prikaziUpisSatnice()
    {
       if(idSelektovanihRadnika.Count==0)
       {
            globalScript.instance.showOkMessage("System info","Niste selektovali nijedog radnika");
            return;
       }
       unosSatnice.SetActive(true);
    }

    /// <summary>
    /// Each of the four fields must be empty or exactly two characters long. Because &amp;&amp;
    /// binds tighter than ||, the test reads (shorter than 2 and not empty) or longer than 2, so
    /// "8" is rejected and "08" accepted. Empty fields get defaults, so leaving all four blank
    /// gives 08:00 to 16:00.
    /// </summary>
    public void upisiSatnicu()
    {
        //ovde cu napraviti formatiranje sati i minuta
        if(pocetakSati.text.Length<2 && !string.IsNullOrEmpty(pocetakSati.text)|| pocetakSati.text.Length>2)
        {
            globalScript.instance.showOkMessage("System info","Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        if(pocetakSati.text.Length==0){
            pocetakSati.text = "08";
        }

        if(pocetakMinuti.text.Length<2 && !string.IsNullOrEmpty(pocetakMinuti.text) || pocetakMinuti.text.Length>2)
        {
            globalScript.instance.showOkMessage("System info","Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        if(pocetakMinuti.text.Length == 0){
            pocetakMinuti.text = "00";
        }
        if(krajSati.text.Length<2 && !string.IsNullOrEmpty(krajSati.text)|| krajSati.text.Length>2)
        {
            globalScript.instance.showOkMessage("System info","Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        if(krajSati.text.Length==0){
            krajSati.text = "16";
        }
        if(krajMinuti.text.Length<2 && !string.IsNullOrEmpty(krajMinuti.text) || krajMinuti.text.Length>2)
        {
            globalScript.instance.showOkMessage("System info","Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        if(krajMinuti.text.Length==0){
            krajMinuti.text = "00";
        }
        //ovde cu uraditi formatranje sati i minuta
        if(int.Parse(pocetakSati.text)>23 || int.Parse(krajSati.text)>23 || int.Parse(pocetakSati.text)<0 || int.Parse(krajSati.text)<0)
        {
            // Two characters can still be non-digits such as ab, which makes int.Parse throw. Text
            // such as -1 passes the length rule and is rejected here as below 0.
            globalScript.instance.showOkMessage("System info","Sat moze da ima najvecu vrednst 23");
            return;
        }
        if(int.Parse(pocetakMinuti.text)>59 || int.Parse(krajMinuti.text)>59 || int.Parse(pocetakMinuti.text)<0 || int.Parse(krajMinuti.text)<0)
        {
            globalScript.instance.showOkMessage("System info","Minut moze da ima najvecu vrednst 59");
            return;
        }


        //ovde cu proveriti da li pocetak(sat i minut) nije mozda veci ili isti sa krajem (sat i minut)

        System.TimeSpan pocetak = new System.TimeSpan(int.Parse(pocetakSati.text), int.Parse(pocetakMinuti.text),0);
        System.TimeSpan kraj = new System.TimeSpan(int.Parse(krajSati.text),int.Parse(krajMinuti.text),0);

        // Start and end fall on the same day, so a shift across midnight such as 22:00 to 06:00 is
        // rejected, as is a zero-length one.
        if(kraj<=pocetak)
        {
            globalScript.instance.showOkMessage("System info","Pocetak rada mora da bude pre kraja rada");
            return;
        }


        //ovde kad je sve uspesno cu da pozovem coroutine za upis u bazu
        StartCoroutine(this.upisisatnicu(pocetak,kraj));
    }

    /// <summary>
    /// id is the worker's index in korisnik.radnici, not its database id. Old rows are destroyed
    /// and dropped from the list first, so reopening does not stack duplicates.
    /// </summary>
    public void prikaziSatnie(int id)
    {
        //da u listi ne bi bio unosi kad god se otvori prikazi
        foreach (GameObject item in this.listaSatnica)
        {
            Destroy(item.gameObject);
        }
        this.listaSatnica.Clear();
        //ovde id znaci redni broj radnika u listi(korisnik.radnik[redniBroj])
        foreach (globalScript.Satnice item in globalScript.instance.korisnik.radnici[id].satnice)
        {
            GameObject temp = Instantiate(this.satnicaPrefab, this.satnicaKontejner.transform);
            temp.transform.SetParent(this.satnicaKontejner.transform);
            this.listaSatnica.Add(temp);
            prikazSatnicaScript PS = temp.GetComponent<prikazSatnicaScript>();
            PS.datum = item.datum;
            // sati_od_do holds start/end, for example 08:00:00/16:00:00 as written by
            // upisisatnicu, which gives pocetakSati 08:00:00 and krajSati 16:00:00. A value
            // without a / would make satiOdDo[1] throw.
            string[] satiOdDo = item.sati_od_do.Split('/');
            PS.pocetakSati = satiOdDo[0];
            PS.krajSati = satiOdDo[1];
            PS.satnica = item.satnica;
            PS.status = item.status;
            PS.id = item.id;
            PS.set();
        }

        this.prikaziSatnice.SetActive(true);
    }
    /// <summary>
    /// Sends every field of the form. On Uspesno it restarts the loading text and refleshData; any
    /// other reply text is shown to the user as it came.
    /// </summary>
    private IEnumerator dodajradnika()
    {

        WWWForm formaZaRadnika = new WWWForm();
        formaZaRadnika.AddField("ime",inputIme.text);
        formaZaRadnika.AddField("prezime",inputPrezime.text);
        formaZaRadnika.AddField("email",inputEmail.text);
        formaZaRadnika.AddField("lozinka",inputLozinka.text);
        formaZaRadnika.AddField("broj_telefona",inputBrojTelefona.text);
        formaZaRadnika.AddField("ime_firme",inputImeFirme.text);
        formaZaRadnika.AddField("satnica",inputSatnica.text);
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/poslodavac/dodajRadnika", formaZaRadnika))
        {
            // timeout is in seconds; a request still pending after 10 s ends with an error and
            // takes the error branch.
            www.timeout = 10;
            
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }else{
                
                //ovde se dohvataju poruke iz backa i ispisuju na ekranu da korisnik zna sta je dobro ili pogresno
                string temp = www.downloadHandler.text;
                globalScript.instance.stopLoadingTextAnimatio();
                if(temp == "Uspesno")
                {   
                    globalScript.instance.showOkMessage("System info","Radnik uspesno dodat");
                    StartCoroutine(globalScript.instance.loadingTextAnimation());
                    // refleshData waits 2 s, fetches, waits 2 s more and reloads the scene, which
                    // rebuilds the list including the new worker.
                    StartCoroutine(this.refleshData());
                }
                else{
                    
                    globalScript.instance.showOkMessage("System info",temp);
                    globalScript.instance.stopLoadingTextAnimatio();
                }
                
                
                
            }
        }
    }

    /// <summary>
    /// Sends only satnica and the worker id, so in Izmeni mode the other values shown in the form
    /// have no effect.
    /// </summary>
    private IEnumerator izmeniradnika(int korisnikId)
    {
        WWWForm izmeniRadnika = new WWWForm();
        izmeniRadnika.AddField("satnica",inputSatnica.text);
        izmeniRadnika.AddField("id",korisnikId);
        
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/poslodavac/izmeniRadnika", izmeniRadnika))
        {
            www.timeout = 10;
            
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                 globalScript.instance.stopLoadingTextAnimatio();
            }else{
                
                //ovde se dohvataju poruke iz backa i ispisuju na ekranu da korisnik zna sta je dobro ili pogresno
                string temp = www.downloadHandler.text;
                globalScript.instance.stopLoadingTextAnimatio();
                if(temp == "Uspesno")
                {   
                    globalScript.instance.showOkMessage("System info","Radnik uspesno izmenjen");
                   StartCoroutine(globalScript.instance.loadingTextAnimation());
                    StartCoroutine(this.refleshData());
                }
                else{
                    globalScript.instance.showOkMessage("System info",temp);
                }
                
            }
        }
    }

    private IEnumerator izmenipodatke()
    {
        WWWForm izmeniPodatke = new WWWForm();
        izmeniPodatke.AddField("ime",izmeniIme.text);
        izmeniPodatke.AddField("prezime",izmeniPrezime.text);
        izmeniPodatke.AddField("email",izmeniEmail.text);
        izmeniPodatke.AddField("lozinka", izmeniLozinku.text);
        izmeniPodatke.AddField("ime_firme",izmeniImeFirme.text);
        // staro_ime carries the firm name held before this edit, read from korisnik, next to the
        // possibly changed ime_firme.
        izmeniPodatke.AddField("staro_ime", globalScript.instance.korisnik.ime_firme);

        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/poslodavac/izmeniSopstvenePodatke", izmeniPodatke))
        {
            www.timeout = 10;
            
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                 globalScript.instance.stopLoadingTextAnimatio();
            }else{
                
                //ovde se dohvataju poruke iz backa i ispisuju na ekranu da korisnik zna sta je dobro ili pogresno
                string temp = www.downloadHandler.text;
                globalScript.instance.stopLoadingTextAnimatio();
                
                if(temp == "Uspesno")
                {   
                    globalScript.instance.showOkMessage("System info","Podaci uspesno izmenjeni");
                    // The new credentials are stored under the email and lozinka keys before scene
                    // index 1 loads; korisnik itself is not updated here.
                    PlayerPrefs.SetString("email", izmeniEmail.text);
                    PlayerPrefs.SetString("lozinka", izmeniLozinku.text);
                   StartCoroutine(globalScript.instance.loadingTextAnimation());
                    SceneManager.LoadScene(1);
                }
                else{
                    globalScript.instance.showOkMessage("System info",temp);
                }
                
            }
        }
    }

    /// <summary>
    /// Fetches the employer's workers by firm name, replaces korisnik.radnici and reloads the
    /// active scene, so Start rebuilds the rows from the new list.
    /// </summary>
    private IEnumerator refleshData()
    {//ovde ce se azurirati neki radnik( dodavanje,brisanje,izmena)

           yield return new WaitForSeconds(2f);
            WWWForm refleshData = new WWWForm();
            refleshData.AddField("ime_firme",globalScript.instance.korisnik.ime_firme);

                 using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/poslodavac", refleshData))
            {
                www.timeout = 8;
                //ovde cu poslati nazad da bih dobio novi nvu listu
                yield return www.SendWebRequest();
                
                if(www.isNetworkError ||www.isHttpError){
                    /*ovde pise ako je doslo do greske sa bekendom
                    potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                    globalScript.instance.showOkMessage("System message", www.error);
                    globalScript.instance.stopLoadingTextAnimatio();
                }else
                {  
                    
                    string temp =  www.downloadHandler.text;
                    // An empty JSON array means the firm has no workers, so the list is cleared
                    // instead of parsed.
                    if(temp=="[]")
                    {//ako nema nikoga u bazi
                        globalScript.instance.showOkMessage("System message","Nema registrovanih radnika");
                        globalScript.instance.stopLoadingTextAnimatio();
                        globalScript.instance.korisnik.radnici.Clear();
                    }else{
                        //ovo imam bug i zato umecam na pocetak poljske zagrade 
                        temp = "{\"radnici\":"+temp+"}";
                        // JsonUtility cannot parse a top-level array, so the reply was wrapped
                        // into an object: [{...}] became {"radnici":[{...}]}, which maps onto
                        // poslodavacPom.radnici.
                        poslodavacPom dataTemp = JsonUtility.FromJson<poslodavacPom>(temp);
                        globalScript.instance.korisnik.radnici = dataTemp.radnici;
                       
                    }
                    
                }

                // Reached after either branch, so a failed fetch also reloads the scene, with
                // korisnik.radnici left unchanged.
                yield return new WaitForSeconds(2f);
                globalScript.instance.stopLoadingTextAnimatio();
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

                
            }
    }

    /// <summary>
    /// Public IEnumerator, so the caller must hand it to StartCoroutine. It starts its own loading
    /// text, identifies the worker by email and, on success, waits until refleshData finishes.
    /// </summary>
    public IEnumerator obrisiRadnika(string email)
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
         WWWForm formaRadniBrisi = new WWWForm();
        formaRadniBrisi.AddField("email",email);
        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/poslodavac/obrisiRadnika", formaRadniBrisi))
        {
            www.timeout = 8;
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
                
            }else
            {  
                
                    string temp = www.downloadHandler.text;
                    globalScript.instance.stopLoadingTextAnimatio();
                    if (temp == "Uspesno")
                    {
                        StartCoroutine(globalScript.instance.loadingTextAnimation());
                            globalScript.instance.showOkMessage("System info", "Radnik uspesno obrisan");
                        yield return StartCoroutine(this.refleshData());
                    }
                    else
                    {
                        globalScript.instance.showOkMessage("System info", temp);
                    }
                
            }
            
        }
    }

    /// <summary>
    /// Builds two comma lists in the same order: the selected worker ids, and each worker's satnica
    /// taken from its row in listaRadnika. For selected ids 3 and 7 with satnica 500 and 650, it
    /// sends 3,7 and 500,650.
    /// </summary>
    private IEnumerator upisisatnicu(System.TimeSpan pocetak, System.TimeSpan kraj)
    {
        
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        WWWForm satnica = new WWWForm();
        //ovde cu napraviti listu u formati x,x,x,x (id radnika)
        string idList = "";
        string satnicaList = "";
        RadnikScript radnikSkripta;
        foreach (var item in this.idSelektovanihRadnika)
        {
               idList+=item.ToString()+",";
               foreach (var item2 in listaRadnika)
               {
                   radnikSkripta = item2.GetComponent<RadnikScript>();
                   if(radnikSkripta.id == item)
                   {
                       satnicaList+=radnikSkripta.satnica+",";
                       break;
                   }
               }
        }
        //ovde brisem poslednji zarez da bih da bi u base save-ovala serijalizovanu listu i zato mi treba maksimalni format
        
        idList = idList.Remove(idList.Length-1, 1);
        // Like idList above, this drops the one trailing comma; an empty string would make Remove
        // throw, which prikaziUpisSatnice prevents by requiring a selection.
        satnicaList = satnicaList.Remove(satnicaList.Length-1, 1);
        satnica.AddField("idoviRadnika",idList);
        satnica.AddField("korisnik_id_poslodavac",globalScript.instance.korisnik.id);
        satnica.AddField("status","Ceka radnika");//ovde je defaultni status kod upisivanja u bazu
        // Month and day are not zero-padded, so month 3 is sent as 3, not 03.
        satnica.AddField("datum",System.DateTime.Now.Year.ToString()+"-"+System.DateTime.Now.Month.ToString()+"-"+System.DateTime.Now.Day.ToString());
        // TimeSpan.ToString gives hh:mm:ss, so 8:00 to 16:00 becomes 08:00:00/16:00:00, the form
        // prikaziSatnie later splits on /.
        satnica.AddField("sati_od_do",pocetak.ToString()+"/"+kraj.ToString());
        satnica.AddField("satniceRadnika",satnicaList);
        
        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/poslodavac/upisiSatnicu", satnica))
        {
            www.timeout = 10;
            
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
            }else{
                
                //ovde se dohvataju poruke iz backa i ispisuju na ekranu da korisnik zna sta je dobro ili pogresno
              string temp = www.downloadHandler.text;
                globalScript.instance.stopLoadingTextAnimatio();
                if(temp == "Uspesno")
                {   
                    globalScript.instance.showOkMessage("System info","Satnice uspesno upisane");
                    StartCoroutine(globalScript.instance.loadingTextAnimation());
                    // As in the other flows, the rows and their satnice are rebuilt only after
                    // refleshData reloads the scene.
                    StartCoroutine(this.refleshData());
                }
                else{
                    globalScript.instance.showOkMessage("System info",temp);
                }
            }
        } 

    }
}

/// <summary>
/// Wrapper that gives JsonUtility an object with a radnici field, into which refleshData parses the
/// wrapped worker array.
/// </summary>
class poslodavacPom{
    public List<globalScript.Radnik> radnici;
}
