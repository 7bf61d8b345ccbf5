using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;


public class prikazSatnicaScript : MonoBehaviour
{
    public GameObject selectBox;
    public GameObject yesNoBox;
    [HideInInspector]
    public GameObject checkedSatnica;
    #region selectedSatnicaAtributi
    //ovi atributi predstavljaju atribute klase Satnice u kojoj je sacuvan ceo red iz baze  
    //ovi atributi nisu setovani s unity-a vec se setuju zbog JSON tipa koji se salje sa servera
    //poprilicno dobar nacin da se iskoristi JSON tip
    //server vraca JSON file i nakon parsiranja se cuva u korisniku
    //setovanje prati principe iz jske
    [HideInInspector]
    public string datum;
    [HideInInspector]
    public string pocetakSati;
    [HideInInspector]
    public string krajSati;
    [HideInInspector]
    public string status;
    [HideInInspector]
    public int id;
    [HideInInspector]
    public float satnica;
    #endregion
    //inspektor atributi
    //svi atributi su tmp text i promenjuju vrednosti u skladu sa svakom ucitanom satnicom
    //svi referenciraju vec postojece elemente prefab-a koje popunjavaju
    #region InspektorAtributi 
    [SerializeField] TextMeshProUGUI datumText;
    [SerializeField] TextMeshProUGUI pocetakSatiText;
    [SerializeField] TextMeshProUGUI statusText;
    [SerializeField] TextMeshProUGUI isplata;
    private float zaIsplatu;
    //sluzi za potvrdu i odbacivanje opcija
    [SerializeField] GameObject prhvatiOdbaciOpcije;
    #endregion

    public void set()
    {
        //setovanje svih tmp text elemenata
        datumText.text = datum;
        pocetakSatiText.text = $"{pocetakSati}" + "\n" + $"{krajSati}";
        statusText.text = status;
        //provera broja prve dve cifre,kako bi se dobila cela satnica
        TimeSpan kraj = new TimeSpan(Int32.Parse($"{krajSati[0]}" + $"{krajSati[1]}"), Int32.Parse($"{krajSati[3]}" + $"{krajSati[4]}"), 0);
        TimeSpan pocetak = new TimeSpan(Int32.Parse($"{pocetakSati[0]}" + $"{pocetakSati[1]}"), Int32.Parse($"{pocetakSati[3]}" + $"{pocetakSati[4]}"), 0);
        //vraca razliku
        TimeSpan razlika = kraj - pocetak;
        //za isplatu izracunava satnicu korisnika i broj sati
        zaIsplatu = razlika.Hours * satnica + (float)razlika.Minutes / 60 * satnica;
        isplata.text = $"{satnica}" + "/" + $"{zaIsplatu}";
        // Status strings must match exactly. For either role, a row waiting on the other side is
        // locked and shown red, while a row waiting on the current user gets accept/reject
        // options.
        if (globalScript.instance.korisnik.rola == "poslodavac")
        {
            if (status == "Ceka radnika")
            {
                //odabir isplate se iskljucuje
                selectBox.SetActive(false);
                //boja se postavlja na zabravnu
                statusText.color = Color.red;
            }
            else if (status == "Ceka poslodavca")
            {
                selectBox.SetActive(false);
                //pravi se novi go kako bi se prikazale opcije prihvati/odbaci
                var opcije = Instantiate(prhvatiOdbaciOpcije, statusText.gameObject.transform);
                opcije.transform.SetParent(statusText.transform);
                //id elementa se starsferuje sa radnik scene u prikaz satnice
                opcije.GetComponent<prihvatiIzmeniScript>().id = this.id;
                // The label is cleared so the options stand in its place.
                statusText.text = string.Empty;
            }
        }
        else
        if (globalScript.instance.korisnik.rola == "radnik")
        {
            if (status == "Ceka poslodavca")
            {
                selectBox.SetActive(false);
                statusText.color = Color.red;

            }
            else if (status == "Ceka radnika")
            {
                selectBox.SetActive(false);
                var opcije = Instantiate(prhvatiOdbaciOpcije, statusText.gameObject.transform);
                opcije.transform.SetParent(statusText.transform);
                opcije.GetComponent<prihvatiIzmeniScript>().id = this.id;
                statusText.text = string.Empty;
            }
        }
        // Of the shown statuses, only "Upisano" keeps selectBox active, so only such rows can be
        // picked.
        if (status == "Isplaceno")
        {
            selectBox.SetActive(false);
            statusText.color = Color.blue;
        }
        else if (status == "Upisano")
        {
            statusText.color = Color.green;
        }
        //svaka satnica tj njen gameobject se ubacuje u listu u klasi radnik sa bapkom
        //ovo se radi kako bi se u svakom momentu znalo koliko ima ukupno satnica
        //sluzi pri odabiru satnica
        radSaSatnicamaScript.instance.listaSvihSatnicaGO.Add(this.gameObject);
    }
    public void odaberi()
    {
        // The checkmark's state is the selection state: id and amount are added or removed
        // together, keeping both lists the same length.
        checkedSatnica.SetActive(!checkedSatnica.activeSelf);
        if (checkedSatnica.activeSelf)
        {
            //ukoliko je cekirano dodaju se id i za isplatu u liste u radSaSatnicama
            //slicno se radi i ispod.
            radSaSatnicamaScript.instance.selektovaneSatnice.Add(this.id);
            radSaSatnicamaScript.instance.zaIsplatu.Add(this.zaIsplatu);
        }
        else
        {
            //isto kao i prethodno
            radSaSatnicamaScript.instance.selektovaneSatnice.Remove(this.id);
            // Remove drops the first equal amount, so rows with the same pay are interchangeable
            // and the sum stays correct.
            radSaSatnicamaScript.instance.zaIsplatu.Remove(this.zaIsplatu);
        }
    }
    //funkcionalnost za dugme selektuj sve
    public void odaberiSve(bool postaviNa)
    {
        //ukoliko su u stanju :ceka poslodavca/radnika preskace celu satnicu jer se nad njima ne moze vrsiti akcija
        if (postaviNa == checkedSatnica.activeSelf || this.status != "Upisano")
        {
            return;
        }
        //ukoliko nisu ponasaju se slicno odabiru kao i odabir satnice pojedinacno
        checkedSatnica.SetActive(postaviNa);
        if (postaviNa)
        {
            radSaSatnicamaScript.instance.selektovaneSatnice.Add(this.id);
            radSaSatnicamaScript.instance.zaIsplatu.Add(this.zaIsplatu);
        }
        else
        {
            radSaSatnicamaScript.instance.selektovaneSatnice.Remove(this.id);
            radSaSatnicamaScript.instance.zaIsplatu.Remove(this.zaIsplatu);
        }

    }
}
