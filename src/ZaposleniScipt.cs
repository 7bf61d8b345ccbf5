/*
 * Represents one firm row in the admin panel, created and filled by AdminPanelScript.Start.
 * postavi shows ime_firme and moze_da_koristi. izmeni opens the admin form loaded for this firm,
 * and obrisi asks a yes/no question before AdminPanelScript deletes the firm by ime_firme.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.UI;
public class ZaposleniScipt : MonoBehaviour
{
    public TMP_InputField imeFirme;
    public TMP_InputField mozeDaKoristi;

    [HideInInspector] public string ime_firme;
    [HideInInspector] public string moze_da_koristi;

    public void postavi()
    {
        imeFirme.text = ime_firme;
        mozeDaKoristi.text = moze_da_koristi;
    }

    public void pregledaj()
    {
        Debug.Log("Prikazi meni pogledaj/upisi");
    }

    public void izmeni()
    {
        StartCoroutine(AdminPanelScript.instance.PrikaziInformacije(true, ime_firme));
    }

    public void obrisi()
    {
        StartCoroutine(waitForAnswer());
    }

    /// <summary>
    /// Checks yesNoAnswer once a second while it is 0. Only 1 starts the delete; any other value
    /// ends without action.
    /// </summary>
    private IEnumerator waitForAnswer()
    {
        StartCoroutine(globalScript.instance.showYesNoMessage("System info", "Da li ste sigurni da zelite da obrisete firmu: " + ime_firme + " ?"));
        yield return new WaitForSeconds(1);
        while (globalScript.instance.yesNoAnswer == 0)
        {
            yield return new WaitForSeconds(1);
        }

        if (globalScript.instance.yesNoAnswer == 1)
        {
            StartCoroutine(AdminPanelScript.instance.obrisiKorisnika(ime_firme));
        }
    }
}
