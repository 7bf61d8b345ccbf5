/*
 * Represents one row in the poslodavac panel's radnik list; the panel fills the public fields and
 * calls postavi. Selecting the row adds or removes its id in
 * poslodavacPanelScript.instance.idSelektovanihRadnika. izmeni and obrisi identify the radnik by
 * email. pregledaj posts the id, stores the returned satnice on the matching entry of
 * globalScript.instance.korisnik.radnici and asks the panel to display that entry by its index.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.UI;

public class RadnikScript : MonoBehaviour
{
    [HideInInspector] public int id;
    [HideInInspector] public string ime;
    [HideInInspector] public string prezime;
    [HideInInspector] public string email;
    [HideInInspector] public string lozinka;
    [HideInInspector] public string broj_telefona;
    [HideInInspector] public string ime_firme;
    [HideInInspector] public string satnica;

    [SerializeField] TMP_InputField inputIme;
    [SerializeField] TMP_InputField inputPrezime;
    [SerializeField] TMP_InputField inputSatnica;
    [SerializeField] GameObject checkedGO;
    /// <summary>
    /// Copies only ime, prezime and satnica to the inputs, so the fields have to be assigned first.
    /// </summary>
    public void postavi()
    {
        inputIme.text = ime;
        inputPrezime.text = prezime;
        inputSatnica.text = satnica;
    }

    public void selektuj()
    {
        // Toggles the check mark. Unchecking any row also clears the select-all mark, because the
        // whole list is no longer selected.
        checkedGO.SetActive(!checkedGO.activeSelf);
        if (checkedGO.activeSelf)
        {
            poslodavacPanelScript.instance.idSelektovanihRadnika.Add(id);
        }
        else
        {
            poslodavacPanelScript.instance.idSelektovanihRadnika.Remove(id);
            poslodavacPanelScript.instance.checkedAllGo.SetActive(false);
        }
    }

    public void odaberiSve(bool postaviNa)
    {
        // Returning when the row is already in the requested state keeps Add and Remove paired
        // with the check mark, e.g. select-all does not add a row that the user already checked.
        if (postaviNa == checkedGO.activeSelf)
        {
            return;
        }
        checkedGO.SetActive(postaviNa);

        if (postaviNa)
        {
            poslodavacPanelScript.instance.idSelektovanihRadnika.Add(id);
        }
        else
        {
            poslodavacPanelScript.instance.idSelektovanihRadnika.Remove(id);
        }
    }

    public void pregledaj()
    {
        // Ovo se vaca u panel radnikScript da svaki radnik dobije svoj niz satnica
        // Morao sam preko 2 skripte da bih mogao raditi sa klasama jer bi morao da pravim
        // klasu koja bi se delila na 2 skripte, a ovako radi

        StartCoroutine(pokupiSatnice());
    }

    public void izmeni()
    {
        poslodavacPanelScript.instance.PrikaziInformacije(true, email);
    }

    public void obrisi()
    {
        StartCoroutine(waitForAnswer());
    }

    /// <summary>
    /// Polls once a second after a first one-second wait. A yesNoAnswer of 0 means still open, 1
    /// deletes the radnik by email, and any other value ends without action.
    /// </summary>
    private IEnumerator waitForAnswer()
    {
        StartCoroutine(globalScript.instance.showYesNoMessage("System info", "Da li ste sigurni da zelite da obrisete radnika:\n" + ime + " " + prezime + " ?"));
        yield return new WaitForSeconds(1);
        while (globalScript.instance.yesNoAnswer == 0)
        {
            yield return new WaitForSeconds(1);
        }

        if (globalScript.instance.yesNoAnswer == 1)
        {
            StartCoroutine(poslodavacPanelScript.instance.obrisiRadnika(email));
        }
    }

    private IEnumerator pokupiSatnice()
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        WWWForm form = new WWWForm();

        form.AddField("id", id);
        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/ucitajSatnice", form))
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
                    globalScript.instance.showOkMessage("System message", "Nema upisanih satnica za izabranog radnika");
                    globalScript.instance.stopLoadingTextAnimatio();
                }
                else
                {
                    // Wrapped so JsonUtility can read the array into Root: [...] becomes
                    // {"satnice":[...]}.
                    vrednost = "{\"satnice\":" + vrednost + "}";
                    int i = 0;
                    // i tracks the position in korisnik.radnici, so the panel receives the index
                    // of the entry whose id matches. When no entry matches, nothing is parsed,
                    // stored or shown.
                    foreach (globalScript.Radnik r in globalScript.instance.korisnik.radnici)
                    {

                        if (r.id == id)
                        {
                            Root root = JsonUtility.FromJson<Root>(vrednost);
                            globalScript.instance.korisnik.radnici[i].satnice = root.satnice;
                            poslodavacPanelScript.instance.prikaziSatnie(i);
                            break;
                        }
                        i++;
                    }
                }
            }
            globalScript.instance.stopLoadingTextAnimatio();

        }

    }

    public class Root
    {
        public System.Collections.Generic.List<globalScript.Satnice> satnice;
    }
}
