/*
 * Runs the game's scenes and the server in one test process, and supplies the helpers that every
 * test class inherits. The first constructor that needs the server starts it once on a background
 * thread and polls until it answers. Every constructor then clears the saved player preferences
 * and restarts the scenes. Tests act through Upisi and Klikni, and each click advances the Player
 * so its effects show before assertions read the UI. Test data is posted straight to server routes
 * with Posalji, using fixed email and password conventions so later logins can be built from a
 * firm or worker name alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Redosled", "tests")]

//test bez servera ide prvi, pre nego sto ostali pokrenu server
public class Redosled : ITestCollectionOrderer
{
    /// <summary>
    /// OrderBy sorts false before true, so the collection named "bez servera" gets key false and
    /// runs ahead of all the others.
    /// </summary>
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> kolekcije) => kolekcije.OrderBy(k => k.DisplayName != "bez servera");
}

//igra se pokrece kao u example/ (sceni iz Sceni.lista, petlja engine-a), a server iz stubs/server u istom procesu
public abstract class Igra
{
    protected const string adminEmail = "admin@admin.rs", adminLozinka = "admin";
    /// <summary>
    /// Shared by the startup poll and Posalji, so every request goes to the same in-process server.
    /// </summary>
    static readonly HttpClient http = new HttpClient { BaseAddress = new Uri("http://localhost:3333") };
    /// <summary>
    /// A single temp file for the whole run. The constructor deletes it before each test, so a
    /// login saved by one test cannot carry over into the next.
    /// </summary>
    static readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Static, so the server is started at most once per process, and later test classes reuse it.
    /// </summary>
    static bool serverPokrenut;
    /// <summary>
    /// Used by Novo. Because it is static, names stay unique across all tests in the run: the first
    /// Novo("firma") gives "firma1", the next "firma2".
    /// </summary>
    static int brojac;

    protected Igra(bool saServerom = true)
    {
        if (saServerom && !serverPokrenut)
        {
            serverPokrenut = true;
            // A background thread keeps the server's entry point from holding the process open
            // after the tests finish.
            new Thread(() => Assembly.Load("server").EntryPoint.Invoke(null, new object[] { new string[0] })) { IsBackground = true }.Start();
            // Polls up to 100 times at 100 ms, about 10 seconds. After that the test continues
            // whether or not the server is up.
            for (int i = 0; i < 100 && !Odgovara(); i++)
            {
                Thread.Sleep(100);
            }
        }
        Player.prefsFile = prefs;
        File.Delete(prefs);
        Pokreni();
    }

    static bool Odgovara()
    {
        try
        {
            // True only when the body is exactly the expected text. A refused connection surfaces
            // from .Result as an AggregateException and counts as not ready.
            return http.GetStringAsync("/").Result == "UspesnoPovezivanje";
        }
        catch (AggregateException)
        {
            return false;
        }
    }

    protected static void Pokreni()
    {
        // Restarts from the scene list while keeping the preferences file, which is how tests
        // check that a login is remembered.
        Player.Start(Sceni.lista);
        Pusti();
    }

    protected static void Pusti() => Player.Advance(10);

    /// <summary>
    /// Advancing after the action gives the click's requests and scene changes time to take effect
    /// before the caller reads the screen.
    /// </summary>
    protected static void Klikni(Action dugme)
    {
        dugme();
        Pusti();
    }

    protected static void Odgovori(int odgovor) => Klikni(() => globalScript.instance.setAnswer(odgovor));

    protected static string Scena => SceneManager.GetActiveScene().name;
    protected static string Poruka => GameObject.Find("okMessageText")?.GetComponent<TextMeshProUGUI>().text;
    protected static string Pitanje => GameObject.Find("yesNoMessageText")?.GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// GameObject.Find returns null when no active object has that name, so this throws if the
    /// field is not on screen.
    /// </summary>
    protected static void Upisi(string polje, string tekst) => GameObject.Find(polje).GetComponent<TMP_InputField>().text = tekst;
    protected static string Polje(string polje) => GameObject.Find(polje).GetComponent<TMP_InputField>().text;
    protected static T[] Skripte<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    protected static prikazSatnicaScript[] Satnice => Skripte<prikazSatnicaScript>();
    protected static string[] Statusi => Satnice.Select(s => Tekst(s, "status")).ToArray();

    //tekst koji pokazuje dete reda sa tim imenom
    protected static string Tekst(Component red, string ime)
    {
        // Searches only the direct children of the row, and First throws when no child has that
        // name.
        GameObject go = Enumerable.Range(0, red.transform.childCount).Select(i => red.transform.GetChild(i).gameObject).First(g => g.name == ime);
        // Prefers an input field's text and falls back to a plain label, so one helper reads both
        // editable and read-only cells.
        return go.GetComponent<TMP_InputField>()?.text ?? go.GetComponent<TextMeshProUGUI>().text;
    }

    protected static void UnesiVreme(string pocetakSati, string pocetakMinuti, string krajSati, string krajMinuti)
    {
        Upisi("pocetakSati", pocetakSati);
        Upisi("pocetakMinuti", pocetakMinuti);
        Upisi("krajSati", krajSati);
        Upisi("krajMinuti", krajMinuti);
    }

    protected static void Prijavi(string email, string lozinka)
    {
        Upisi("inputEmail", email);
        Upisi("inputLozinka", lozinka);
        // Uses the first login script found, so the LogIn scene must be active.
        Klikni(Skripte<LogInScript>()[0].LogIn);
    }

    protected static void Odjavi() => Klikni(Skripte<LogOut>()[0].Logout);

    protected static string Novo(string ime) => ime + ++brojac;

    //podaci za test idu pravo na server
    protected static string Posalji(string putanja, params string[] polja) =>
        http.PostAsync(putanja, new FormUrlEncodedContent(Enumerable.Range(0, polja.Length / 2).ToDictionary(i => polja[2 * i], i => polja[2 * i + 1])))
            .Result.Content.ReadAsStringAsync().Result;

    //poslodavac firme ima email firma@firma.rs i lozinku "l" + firma
    protected static string NovaFirma(string mozeDaKoristi = "1")
    {
        string firma = Novo("firma");
        Posalji("/admin/dodajPoslodavca", "ime", "Pera", "prezime", "Peric", "email", firma + "@firma.rs", "lozinka", "l" + firma, "ime_firme", firma, "moze_da_koristi", mozeDaKoristi);
        return firma;
    }

    protected static void PrijaviFirmu(string firma) => Prijavi(firma + "@firma.rs", "l" + firma);

    //radnik ima email ime@firma.rs i lozinku "l" + ime + firma; vraca se njegov id
    protected static int NoviRadnik(string firma, string ime, string satnica = "600")
    {
        Posalji("/poslodavac/dodajRadnika", "ime", ime, "prezime", "Radnik", "email", ime + "@" + firma + ".rs", "lozinka", "l" + ime + firma,
            "broj_telefona", "0601234567", "ime_firme", firma, "satnica", satnica);
        // Takes the id of the last worker the server lists for the firm, relying on the one just
        // added being last.
        return JsonDocument.Parse(Posalji("/poslodavac", "ime_firme", firma)).RootElement.EnumerateArray().Last().GetProperty("id").GetInt32();
    }

    protected static void PrijaviRadnika(string firma, string ime) => Prijavi(ime + "@" + firma + ".rs", "l" + ime + firma);

    /// <summary>
    /// The default 08:00 to 16:00 is 8 hours, which at the rate of 600 sent here pays 4800.
    /// </summary>
    protected static void NovaSatnica(int radnik, string status, string satiOdDo = "08:00:00/16:00:00") =>
        Posalji("/poslodavac/upisiSatnicu", "idoviRadnika", radnik.ToString(), "satniceRadnika", "600", "korisnik_id_poslodavac", "1",
            "status", status, "datum", "2026-12-14", "sati_od_do", satiOdDo);

    protected static void SatniceSvihStatusa(int radnik)
    {
        // Creates the entries in this order, and the status tests expect them listed in the same
        // order.
        foreach (string status in new[] { "Ceka radnika", "Ceka poslodavca", "Upisano", "Isplaceno" })
        {
            NovaSatnica(radnik, status);
        }
    }
}
