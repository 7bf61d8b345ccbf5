/*
 * Edits the working hours of one schedule entry. The caller sets id before imzeni runs. imzeni
 * validates the four HH and MM inputs, fills defaults for empty ones and, only if every check
 * passes, starts izmeniSatnicu. That coroutine posts the id, a status chosen by the user's rola
 * and the new time range, and reloads scene 1 when the reply is "Uspesno".
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;
public class IzmeniSatnicuScript : MonoBehaviour
{
    [Header("Izmena satnice")]
    [SerializeField] TMP_InputField pocetakSati;
    [SerializeField] TMP_InputField pocetakMinuti;
    [SerializeField] TMP_InputField krajSati;
    [SerializeField] TMP_InputField krajMinuti;

    [HideInInspector] public string pocetakSatiString;
    [HideInInspector] public string pocetakMinutiString;
    [HideInInspector] public string krajSatiString;
    [HideInInspector] public string krajMinutiString;
    /// <summary>
    /// Key of the entry being edited, sent as the form's id field.
    /// </summary>
    [HideInInspector] public int id;

    /// <summary>
    /// Hides the panel only; the inputs keep their text for the next time it is shown.
    /// </summary>
    public void otkazi()
    {
        gameObject.SetActive(false);
    }

    public void imzeni()
    {
        /* Pre unosa treba da se proveri :
        1.da nije string prazan ,ako je prazan da se postavi na 08 za sat i da se posatvi za
        minuta na 00 za spavljanje u bazu.
        2.da se ne unese max za sate >Sati moraju biti u rangu 0-23
        3.Minuti moraju biti u rangu 0-59
        4.Pocetak mora biti pre kraja
        */
        if ((pocetakSati.text.Length < 2 && !string.IsNullOrEmpty(pocetakSati.text)) || pocetakSati.text.Length > 2)
        {
            globalScript.instance.showOkMessage("System info", "Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        else if (pocetakSati.text.Length == 0)
        {
            // The default is written into the input itself, so the user sees it and the parse
            // below reads it.
            pocetakSati.text = "08";
        }


        if ((pocetakMinuti.text.Length < 2 && !string.IsNullOrEmpty(pocetakMinuti.text)) || pocetakMinuti.text.Length > 2)
        {

            globalScript.instance.showOkMessage("System info", "Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        else if (pocetakMinuti.text.Length == 0)
        {
            pocetakMinuti.text = "00";
        }




        if ((krajSati.text.Length < 2 && !string.IsNullOrEmpty(krajSati.text)) || krajSati.text.Length > 2)
        {
            globalScript.instance.showOkMessage("System info", "Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        else if (krajSati.text.Length == 0)
        {
            // With every input left empty, the range becomes 08:00 to 16:00.
            krajSati.text = "16";
        }

        if ((krajMinuti.text.Length < 2 && !string.IsNullOrEmpty(krajMinuti.text)) || krajMinuti.text.Length > 2)
        {

            globalScript.instance.showOkMessage("System info", "Pocetak rada mora da bude u fromatu HH-MM");
            return;
        }
        else if (krajMinuti.text.Length == 0)
        {
            krajMinuti.text = "00";
        }
        // Two characters can still be out of range: "99" fails the > 23 check and "-5" parses to
        // -5, which fails the < 0 check.
        if (int.Parse(pocetakSati.text) > 23 || int.Parse(krajSati.text) > 23 || int.Parse(pocetakSati.text) < 0 || int.Parse(krajSati.text) < 0)
        {
            globalScript.instance.showOkMessage("System info", "Sat moze da ima najvecu vrednst 23");
            return;
        }
        if (int.Parse(pocetakMinuti.text) > 59 || int.Parse(krajMinuti.text) > 59 || int.Parse(pocetakMinuti.text) < 0 || int.Parse(krajMinuti.text) < 0)
        {
            globalScript.instance.showOkMessage("System info", "Minut moze da ima najvecu vrednst 59");
            return;
        }

        TimeSpan pocetak = new TimeSpan(int.Parse(pocetakSati.text), int.Parse(pocetakMinuti.text), 0);
        TimeSpan kraj = new TimeSpan(int.Parse(krajSati.text), int.Parse(krajMinuti.text), 0);

        // Only same-day ranges pass. An equal start and end, or an overnight range such as 22:00
        // to 06:00, is rejected.
        if (kraj <= pocetak)
        {
            globalScript.instance.showOkMessage("System info", "Pocetak rada mora da bude pre kraja rada");
            return;
        }

        StartCoroutine(izmeniSatnicu(pocetak, kraj));
    }

    private IEnumerator izmeniSatnicu(TimeSpan pocetak, TimeSpan kraj)
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        WWWForm form = new WWWForm();
        form.AddField("id", id);

        // A user with rola "poslodavac" sends the status "Ceka radnika"; every other rola sends
        // "Ceka poslodavca".
        if ((globalScript.instance.korisnik.rola == "poslodavac"))
        {
            form.AddField("status", "Ceka radnika");
        }
        else
        {
            form.AddField("status", "Ceka poslodavca");
        }
        // TimeSpan.ToString gives hh:mm:ss, so 08:30 to 16:00 is sent as "08:30:00/16:00:00".
        form.AddField("sati_od_do", pocetak.ToString() + "/" + kraj.ToString());

        //SALJE NOVI ZAHTEV SA NOVOM SATNICOM PLUS STARI ID

        using (UnityWebRequest www = UnityWebRequest.Post("http://localhost:3333/izmeniSatnicu", form))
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
                    globalScript.instance.showOkMessage("System info", "Satnica uspesno izmenjea");
                    StartCoroutine(globalScript.instance.loadingTextAnimation());

                    // On success, the scene at build index 1 is loaded right after the message is
                    // shown.
                    SceneManager.LoadScene(1);
                }
                else
                {
                    globalScript.instance.showOkMessage("System info", vracenaPoruka);
                }
            }
        }
    }
}
