using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


public class radSaSatnicamaScript : MonoBehaviour
{
    //singleton
    public static radSaSatnicamaScript instance;
    //Selektovane satnice mape
    [HideInInspector]
    public List<int> selektovaneSatnice = new List<int>();
    [HideInInspector]
    public List<float> zaIsplatu = new List<float>();
    //lista svih satnica koje je radnik imao
    [HideInInspector]
    public List<GameObject> listaSvihSatnicaGO = new List<GameObject>();

    //promenjiva dugmeText koja menja vrednost u odnosu da li se radnik ili poslodavac nalaze na sceni
    //ukoliko je poslodavac mnja vrednost u "isplati"
    [SerializeField] TextMeshProUGUI dugmeText;
    //zasebna promenjiva za checkvanje satnicmi tj njihovo selektovanje
    [SerializeField] GameObject checkedAllGo;

    /// <summary>
    /// The lists are cleared here and again in OnDisable, so ids and amounts from an earlier
    /// showing of the panel are never summed or sent.
    /// </summary>
    private void Awake()
    {
        //smestanje instance
        instance = this;
        //ciscenje svih nizova ukoliko se trenutna instanca pocinje kako se ne bi ucitali stari podaci
        selektovaneSatnice.Clear();
        zaIsplatu.Clear();
        listaSvihSatnicaGO.Clear();
    }
    private void Start()
    {
        //ukoliko je u pitanju radnik postavlja se tekst u "izracunaj",kako bi se radnik mogao informisati
        //koliko ce ukupno dobiti novaca
        if (globalScript.instance.korisnik.rola == "radnik")
        {
            dugmeText.text = "Izracunaj";
        }
        //u suprotnom se postavlja tekst u "isplati"
        else
        {
            dugmeText.text = "Isplati";
        }
    }
    private void OnDisable()
    {
        //ciscenje svih nizova nakon sto se panel radnici postavi na false
        //duplikacija gasenja scene jer se parent gasi izmedju ostalog pa nije lose imati redudantan kod :)
        selektovaneSatnice.Clear();
        zaIsplatu.Clear();
        listaSvihSatnicaGO.Clear();
    }
    public void pritisakNaDugme()
    {
        // The button label is the mode switch set in Start, so renaming "Izracunaj" here or there
        // changes which branch runs.
        if (dugmeText.text == "Izracunaj")
        {
            string poruka = "Suma za isplatu izabranih satnica je:" + "\n";
            float suma = 0;
            foreach (float item in this.zaIsplatu)
            {
                suma = suma + item;
            }
            poruka = poruka + suma.ToString();
            globalScript.instance.showOkMessage("System info", poruka);
        }
        else
        {
            float suma = 0;
            foreach (float item in zaIsplatu)
            {
                suma = suma + item;
            }
            // The employer path sums the same selected amounts and passes the total only for the
            // confirmation text; the request sends ids, not amounts.
            StartCoroutine(islatiRadnika(suma));

        }
    }
    public void OdaberiSve()
    {
        //trenutna vrednost cekirana zato sto se u ovom trenutku dugme ponasa kao toggle
        if (checkedAllGo.activeSelf == true)
        {
            checkedAllGo.SetActive(false);
            foreach (var item in listaSvihSatnicaGO)
            {
                //aktuelizacija svih satnica i odbacivanje svih
                item.GetComponent<prikazSatnicaScript>().odaberiSve(false);
            }

        }
        else
        {
            checkedAllGo.SetActive(true);
            foreach (var item in listaSvihSatnicaGO)
            {
                //aktuelizacija svih satnica i prihvatanje svih
                item.GetComponent<prikazSatnicaScript>().odaberiSve(true);
            }
        }
    }
    IEnumerator islatiRadnika(float zaIsplatu)
    {
        //jednostavan pristup ukoliko nema odabranih ispisuje poruku a ukoliko ima prikazuje se
        //poruka sa interfejsom, ceka se odluka poslodavca i nakon potvrde se setuje web request na poslodvac/isplatiRadnka sa id-em svake satnice koja prolazi.
        //zatim se sve to ubacuje u formu i salje se requestom na server, koji ga parsira i dopusta ili ne po sql upitu.
        //nakon toga se loaduje poslodavacScena i u okviru onemogucuje da se isplate vrse ponovo za istu satnicu
        if (selektovaneSatnice.Count == 0)
        {
            globalScript.instance.showOkMessage("System message", "Niste odabrali dan");
            yield break;
        }
        else
        {
            StartCoroutine(globalScript.instance.showYesNoMessage("System info", "Da li zelite da isplatite radniku sumu: " + zaIsplatu + " ?"));
            yield return new WaitForSeconds(1f);
            // yesNoAnswer is polled once a second: 0 means no answer yet, -1 means declined, and
            // any other value goes on to payment.
            while (globalScript.instance.yesNoAnswer == 0)
            {
                yield return new WaitForSeconds(1f);
            }
            if (globalScript.instance.yesNoAnswer == -1)
            {
                yield break;
            }
            StartCoroutine(globalScript.instance.loadingTextAnimation());
            WWWForm form = new WWWForm();
            string sati = "";
            //sve se spaja u ulaze u formu za uspesniju komunikaciju sa serverom
            foreach (int item in selektovaneSatnice)
            {
                // Ids are joined as "3,7,12," and the trailing comma is cut, giving "3,7,12" in
                // one field.
                sati = sati + item + ",";
            }
            //brisanje poslednjeg znaka za zarez
            sati = sati.Remove(sati.Length - 1, 1);
            form.AddField("id", sati);
            //slanje i osvetljavanje poruka u okviru requesta
            using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/poslodavac/isplatiRadnika", form))
            {
                www.timeout = 8;
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    globalScript.instance.showOkMessage("System message", www.error);
                    globalScript.instance.stopLoadingTextAnimatio();
                    yield break;
                }
                else
                {
                    // Only the exact reply "Uspesno" counts as success. Any other non-error reply
                    // still reloads scene 1, while a network or HTTP error keeps the current
                    // scene.
                    if (www.downloadHandler.text == "Uspesno")
                    {
                        globalScript.instance.showOkMessage("System message", "Satnice uspesno isplacene");
                        globalScript.instance.stopLoadingTextAnimatio();
                    }
                    else
                    {
                        globalScript.instance.showOkMessage("System message", "Doslo je do greske,probajte kasnije ili se javite administratoru");
                        globalScript.instance.stopLoadingTextAnimatio();
                    }
                    SceneManager.LoadScene(1);
                }
            }
        }
    }
}
