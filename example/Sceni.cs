/*
 * Holds the scene list handed to Player.Start and, for each scene, a builder that creates its
 * GameObjects and scripts in code. Helpers create named objects under a parent, add a script and
 * set its fields by name through reflection, so each script gets the references the editor would
 * give it. The order in which a builder creates objects is the child order that Konzola numbers.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;

//Build lista: sceni se prave u kodu, samo sa objektima i skriptama koje polja i pozivi skripti traze,
//povezani kao u editoru. Prefabovi stoje u skrivenom objektu "prefabi".
public static class Sceni
{
    /// <summary>
    /// The index in this array is the build index; Player.Start loads entry 0, Loading, first, and
    /// LoadScene by name looks up the entry with that name.
    /// </summary>
    public static readonly (string, Action)[] lista =
    {
        ("Loading", Loading), ("LogIn", LogIn), ("adminPanel", AdminPanel), ("poslodavacPanel", PoslodavacPanel), ("radnikPanel", RadnikPanel)
    };

    static GameObject Objekat(string ime, GameObject roditelj = null, bool aktivan = true)
    {
        GameObject go = new GameObject(ime);
        go.transform.SetParent(roditelj?.transform);
        // Objects made inactive here get their scripts only afterwards; after the build the player
        // wakes only active objects, so scripts under an inactive object get Awake only when it is
        // first activated.
        go.SetActive(aktivan);
        return go;
    }

    static void Postavi(object skripta, string polje, object vrednost)
    {
        // Finds an instance field of the script's own type, public or private; a name that matches
        // no field makes GetField return null, and the SetValue call then throws.
        skripta.GetType().GetField(polje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(skripta, vrednost);
    }

    static T Skripta<T>(GameObject go, params (string, object)[] polja) where T : Component, new()
    {
        T skripta = go.AddComponent<T>();
        foreach (var (polje, vrednost) in polja)
        {
            Postavi(skripta, polje, vrednost);
        }
        return skripta;
    }

    //za svako ime pravi se input polje sa tim imenom i postavlja u istoimeno polje skripte
    static void Polja(Component skripta, GameObject roditelj, params string[] imena)
    {
        foreach (string ime in imena)
        {
            Postavi(skripta, ime, Skripta<TMP_InputField>(Objekat(ime, roditelj)));
        }
    }

    static TextMeshProUGUI Tekst(string ime, GameObject roditelj) => Skripta<TextMeshProUGUI>(Objekat(ime, roditelj));

    static void Loading()
    {
        GameObject global = Objekat("global");
        GameObject ok = Objekat("okMessage", global, false);
        GameObject loading = Objekat("loading", global, false);
        GameObject yesNo = Objekat("yesNoMessage", global, false);
        Skripta<globalScript>(global, ("okMessageGO", ok), ("okTitle", Tekst("okTitle", ok)), ("okMessageText", Tekst("okMessageText", ok)),
            ("loadingGO", loading), ("loadingText", Skripta<TextMeshProUGUI>(loading)),
            ("yesNoMessageGO", yesNo), ("yesNoTitle", Tekst("yesNoTitle", yesNo)), ("yesNoMessageText", Tekst("yesNoMessageText", yesNo)));
        Skripta<LoadingScript>(Objekat("loadingScript"));
    }

    static void LogIn()
    {
        GameObject logIn = Objekat("logIn");
        Polja(Skripta<LogInScript>(logIn), logIn, "inputEmail", "inputLozinka");
    }

    static void AdminPanel()
    {
        GameObject panel = Objekat("adminPanel");
        // The row template lives under a root prefabi object created inactive, so its scripts are
        // not woken and Konzola does not list it, while the row itself stays active, so its copies
        // are active.
        GameObject red = Objekat("radnikItem", Objekat("prefabi", null, false));
        Polja(Skripta<ZaposleniScipt>(red), red, "imeFirme", "mozeDaKoristi");
        GameObject informacije = Objekat("korisnikInformacije", panel, false);
        // Tuple items are evaluated left to right, so kontent becomes the panel's child after
        // korisnikInformacije, and dugme comes before the six input fields that Polja adds next.
        AdminPanelScript skripta = Skripta<AdminPanelScript>(panel, ("kontent", Objekat("kontent", panel)), ("radnikItemPrefab", red),
            ("korisnikInformacije", informacije), ("dugmeTekst", Tekst("dugme", informacije)));
        Polja(skripta, informacije, "inputIme", "inputPrezime", "inputEmail", "inputLozinka", "inputImeFirme", "inputMozeDaKoristi");
        Skripta<LogOut>(panel);
    }

    static void PoslodavacPanel()
    {
        GameObject panel = Objekat("poslodavacPanel");
        GameObject prefabi = Objekat("prefabi", null, false);
        GameObject red = Objekat("radnikItem", prefabi);
        // The row's inputs are named ime, prezime and satnica, unlike the fields inputIme,
        // inputPrezime and inputSatnica they go into, so Polja cannot be used here.
        Skripta<RadnikScript>(red, ("inputIme", Skripta<TMP_InputField>(Objekat("ime", red))), ("inputPrezime", Skripta<TMP_InputField>(Objekat("prezime", red))),
            ("inputSatnica", Skripta<TMP_InputField>(Objekat("satnica", red))), ("checkedGO", Objekat("checked", red, false)));
        GameObject informacije = Objekat("radnikInformacije", panel, false);
        GameObject podaci = Objekat("izmeniPodatke", panel, false);
        GameObject unos = Objekat("unosSatnice", panel, false);
        GameObject satnice = Objekat("prikaziSatnice", panel);
        // In creation order the panel's children are radnikInformacije, izmeniPodatke,
        // unosSatnice, prikaziSatnice, kontent, checkedAll, izmeniSatnicu; RadSaSatnicama puts its
        // two objects under prikaziSatnice.
        poslodavacPanelScript skripta = Skripta<poslodavacPanelScript>(panel, ("radnikItemPrefab", red), ("kontent", Objekat("kontent", panel)),
            ("radnikInformacije", informacije), ("dugmeTekst", Tekst("dugme", informacije)), ("izmeniPodatkeGo", podaci), ("unosSatnice", unos),
            ("prikaziSatnice", satnice), ("satnicaPrefab", SatnicaPrefab(prefabi)), ("satnicaKontejner", RadSaSatnicama(satnice)),
            ("checkedAllGo", Objekat("checkedAll", panel, false)), ("iss", IzmenaSatnice(panel)));
        Polja(skripta, informacije, "inputIme", "inputPrezime", "inputEmail", "inputLozinka", "inputBrojTelefona", "inputImeFirme", "inputSatnica");
        Polja(skripta, podaci, "izmeniIme", "izmeniPrezime", "izmeniEmail", "izmeniLozinku", "izmeniImeFirme");
        Polja(skripta, unos, "pocetakSati", "pocetakMinuti", "krajSati", "krajMinuti");
        Skripta<LogOut>(panel);
    }

    static void RadnikPanel()
    {
        GameObject panel = Objekat("radnikPanel");
        GameObject prefabi = Objekat("prefabi", null, false);
        GameObject informacije = Objekat("informacije", panel, false);
        radnikPanelScript skripta = Skripta<radnikPanelScript>(panel, ("satnicaPrefab", SatnicaPrefab(prefabi)),
            ("satnicaKontejner", RadSaSatnicama(Objekat("satnice", panel))), ("informacijeGO", informacije), ("iss", IzmenaSatnice(panel)));
        Polja(skripta, informacije, "inputIme", "inputPrezime", "inputEmail", "inputLozinka", "inputBrojTelefona", "inputImeFirme", "inputSatnica");
        Skripta<LogOut>(panel);
    }

    static GameObject SatnicaPrefab(GameObject prefabi)
    {
        // The options object is a sibling of satnica under prefabi, not inside it, so Instantiate,
        // which remaps only references within the copied tree, leaves every satnica copy pointing
        // at this one object.
        GameObject opcije = Objekat("prihvatiIzmeni", prefabi);
        Skripta<prihvatiIzmeniScript>(opcije);
        GameObject satnica = Objekat("satnica", prefabi);
        GameObject selectBox = Objekat("selectBox", satnica);
        Skripta<prikazSatnicaScript>(satnica, ("selectBox", selectBox), ("checkedSatnica", Objekat("checked", selectBox, false)),
            ("datumText", Tekst("datum", satnica)), ("pocetakSatiText", Tekst("sati", satnica)), ("statusText", Tekst("status", satnica)),
            ("isplata", Tekst("isplata", satnica)), ("prhvatiOdbaciOpcije", opcije));
        return satnica;
    }

    //objekat sa radSaSatnicamaScript i pored njega kontejner za satnice, koji se vraca
    static GameObject RadSaSatnicama(GameObject roditelj)
    {
        // The caller keeps only the container; the script gets the button text and a hidden
        // checkedAll inside radSaSatnicama.
        GameObject go = Objekat("radSaSatnicama", roditelj);
        Skripta<radSaSatnicamaScript>(go, ("dugmeText", Tekst("dugme", go)), ("checkedAllGo", Objekat("checkedAll", go, false)));
        return Objekat("satnicaKontejner", roditelj);
    }

    static IzmeniSatnicuScript IzmenaSatnice(GameObject roditelj)
    {
        // The edit panel starts hidden inside roditelj; returning its script lets the caller store
        // it in a field named iss.
        GameObject panel = Objekat("izmeniSatnicu", roditelj, false);
        IzmeniSatnicuScript skripta = Skripta<IzmeniSatnicuScript>(panel);
        Polja(skripta, panel, "pocetakSati", "pocetakMinuti", "krajSati", "krajMinuti");
        return skripta;
    }
}
