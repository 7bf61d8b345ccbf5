/*
 * Drives the admin panel through its real UI against the in-process server: it adds, edits and
 * deletes employer firms and checks both the messages shown and the rows listed afterwards. Each
 * test starts logged in as admin. Setup data such as firms, workers and deletions is sent straight
 * to the server with the base class helpers. The test then clicks through the panel, and Pokreni
 * reloads the list from the server whenever a check must see server state rather than what the
 * screen still shows.
 */
using System.Linq;
using Xunit;

public class AdminTests : Igra
{
    /// <summary>
    /// The base constructor has already started the app on the LogIn scene, so the login fields
    /// exist here.
    /// </summary>
    public AdminTests()
    {
        Prijavi(adminEmail, adminLozinka);
    }

    /// <summary>
    /// Matches a row by its displayed firm name. It returns null when no row has that name, which
    /// the rejection and deletion tests rely on, and it throws if two rows share the name.
    /// </summary>
    static ZaposleniScipt Firma(string ime_firme) => Skripte<ZaposleniScipt>().SingleOrDefault(z => Tekst(z, "imeFirme") == ime_firme);

    /// <summary>
    /// Fills the add form with valid values. The email and password follow the same convention as
    /// NovaFirma, so PrijaviFirmu can log in to a firm created here.
    /// </summary>
    static void PopuniFormu(string firma)
    {
        Klikni(AdminPanelScript.instance.PrikaziDodajKorisnika);
        Upisi("inputIme", "Pera");
        Upisi("inputPrezime", "Peric");
        Upisi("inputEmail", firma + "@firma.rs");
        Upisi("inputLozinka", "l" + firma);
        Upisi("inputImeFirme", firma);
        Upisi("inputMozeDaKoristi", "1");
    }

    [Fact]
    public void ListaFirmiSaMozeDaKoristi()
    {
        // The firm is created on the server only, so Pokreni is needed to make the admin list show
        // it.
        string firma = NovaFirma("0");
        Pokreni();
        Assert.Equal("0", Tekst(Firma(firma), "mozeDaKoristi"));
    }

    [Fact]
    public void DodavanjeFirme()
    {
        string firma = Novo("firma");
        PopuniFormu(firma);
        Klikni(AdminPanelScript.instance.dodajKorisnika);
        Assert.Equal("Poslodavac uspesno dodat", Poruka);
        Assert.Equal("1", Tekst(Firma(firma), "mozeDaKoristi"));
    }

    [Theory]
    [InlineData("inputIme", "", "Unesi ime")]
    [InlineData("inputEmail", "pera.firma.rs", "Unesite ispravni email")]
    [InlineData("inputMozeDaKoristi", "2", "Unesi 0 ili 1 da li korisnik moze da koristi")]
    public void FormaFirmeOdbija(string polje, string vrednost, string poruka)
    {
        // Each case overwrites one valid field with a bad value. After the message appears, the
        // restart reloads the list to prove nothing was saved.
        string firma = Novo("firma");
        PopuniFormu(firma);
        Upisi(polje, vrednost);
        Klikni(AdminPanelScript.instance.dodajKorisnika);
        Assert.Equal(poruka, Poruka);
        Pokreni();
        Assert.Null(Firma(firma));
    }

    [Fact]
    public void IzmenaFirmePrenosiRadnike()
    {
        string firma = NovaFirma();
        NoviRadnik(firma, "mika");
        Pokreni();
        // Only the firm name changes. The login email and password stay the same, so
        // PrijaviFirmu(firma) still works after the rename and shows that mika moved with the
        // firm.
        Klikni(Firma(firma).izmeni);
        Assert.Equal(firma + "@firma.rs", Polje("inputEmail"));
        string novo = Novo("firma");
        Upisi("inputImeFirme", novo);
        Klikni(AdminPanelScript.instance.dodajKorisnika);
        Assert.Equal("Poslodavac uspesno izmenjen", Poruka);
        Assert.Null(Firma(firma));
        Assert.Equal("1", Tekst(Firma(novo), "mozeDaKoristi"));
        Odjavi();
        PrijaviFirmu(firma);
        Assert.Equal("mika", Skripte<RadnikScript>().Single().ime);
    }

    [Fact]
    public void NeuspesnoUcitavanjeFirmeNeMenjaDruguFirmu()
    {
        string firma = NovaFirma();
        string obrisana = NovaFirma();
        Pokreni();
        // Deletes the firm on the server while its row is still on screen, so opening it for
        // editing must fail.
        Posalji("/admin/obrisiPoslodavca", "ime_firme", obrisana);
        Klikni(Firma(obrisana).izmeni);
        Assert.Equal("Doslo je do greske,pokusajte kasnije ili se javite administratoru", Poruka);
        Assert.Null(UnityEngine.GameObject.Find("korisnikInformacije"));
        Klikni(Firma(firma).izmeni);
        // After a good load, a failed load must leave the form holding the previous firm's data.
        // Saving then edits firma, not the deleted one.
        Klikni(Firma(obrisana).izmeni);
        Assert.Equal(firma, Polje("inputImeFirme"));
        Upisi("inputIme", "Petar");
        Klikni(AdminPanelScript.instance.dodajKorisnika);
        Assert.Equal("Poslodavac uspesno izmenjen", Poruka);
        Klikni(Firma(firma).izmeni);
        Assert.Equal("Petar", Polje("inputIme"));
    }

    [Fact]
    public void BrisanjeFirme()
    {
        string firma = NovaFirma();
        Pokreni();
        // Removes every other firm through the server so that deleting the last listed one leaves
        // the list empty.
        foreach (ZaposleniScipt z in Skripte<ZaposleniScipt>().Where(z => z.ime_firme != firma))
        {
            Posalji("/admin/obrisiPoslodavca", "ime_firme", z.ime_firme);
        }
        Klikni(Firma(firma).obrisi);
        Assert.Contains(firma, Pitanje);
        // An answer of 1 confirms the question and -1 declines it, as in OdgovorNeNeBriseFirmu.
        Odgovori(1);
        Assert.Equal("Nema registrovanih korisnika", Poruka);
        Assert.Empty(Skripte<ZaposleniScipt>());
    }

    [Fact]
    public void OdgovorNeNeBriseFirmu()
    {
        string firma = NovaFirma();
        Pokreni();
        Klikni(Firma(firma).obrisi);
        Odgovori(-1);
        Pokreni();
        Assert.NotNull(Firma(firma));
    }
}
