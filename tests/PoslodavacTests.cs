/*
 * Exercises the employer panel. Each test starts as a freshly created firm with two workers, mika
 * at rate 600 and zika at 500, already logged in. The tests add, edit and delete workers, write
 * hour entries for selected workers, accept or return entries a worker changed, and pay selected
 * entries. Entries are usually seeded with NovaSatnica and then shown by clicking a worker's
 * pregledaj, so each check reads the list as the server returns it. Rejected form input is
 * confirmed by restarting with Pokreni and checking that nothing changed.
 */
using System.Linq;
using Xunit;

public class PoslodavacTests : Igra
{
    readonly string firma;
    /// <summary>
    /// The server id of mika, needed because NovaSatnica addresses entries by worker id, not by
    /// name.
    /// </summary>
    readonly int mika;

    public PoslodavacTests()
    {
        firma = NovaFirma();
        mika = NoviRadnik(firma, "mika", "600");
        NoviRadnik(firma, "zika", "500");
        PrijaviFirmu(firma);
    }

    static poslodavacPanelScript Panel => poslodavacPanelScript.instance;
    /// <summary>
    /// Returns null when no row shows that name, which the deletion and rejection tests check for.
    /// </summary>
    static RadnikScript Radnik(string ime) => Skripte<RadnikScript>().SingleOrDefault(r => Tekst(r, "ime") == ime);

    /// <summary>
    /// Valid values for a new worker. The firm field is filled by the panel itself, as
    /// DodavanjeRadnika checks.
    /// </summary>
    void PopuniFormu(string ime)
    {
        Klikni(Panel.PrikaziDodajRadnika);
        Upisi("inputIme", ime);
        Upisi("inputPrezime", "Peric");
        Upisi("inputEmail", ime + "@" + firma + ".rs");
        Upisi("inputLozinka", "l" + ime + firma);
        Upisi("inputBrojTelefona", "0601234567");
        Upisi("inputSatnica", "700");
    }

    [Fact]
    public void ListaRadnika()
    {
        Assert.Equal(2, Skripte<RadnikScript>().Length);
        Assert.Equal("600", Tekst(Radnik("mika"), "satnica"));
        Assert.Equal("500", Tekst(Radnik("zika"), "satnica"));
    }

    [Fact]
    public void DodavanjeRadnika()
    {
        PopuniFormu("pera");
        Assert.Equal(firma, Polje("inputImeFirme"));
        Klikni(Panel.dodajRadnika);
        Assert.Equal("Radnik uspesno dodat", Poruka);
        Assert.Equal("700", Tekst(Radnik("pera"), "satnica"));
    }

    [Theory]
    [InlineData("inputBrojTelefona", "", "Unesi broj telefona")]
    [InlineData("inputEmail", "pera.rs", "Unesite ispravni email")]
    [InlineData("inputSatnica", "-5", "Satnica mora da bude veca od 0")]
    [InlineData("inputEmail", "zauzet", "Email je vec u upotrebi")]
    public void FormaRadnikaOdbija(string polje, string vrednost, string poruka)
    {
        PopuniFormu("pera");
        // "zauzet" is replaced with mika's existing email to trigger the duplicate-email check,
        // because InlineData cannot use the per-test firm name.
        Upisi(polje, vrednost == "zauzet" ? "mika@" + firma + ".rs" : vrednost);
        Klikni(Panel.dodajRadnika);
        Assert.Equal(poruka, Poruka);
        Pokreni();
        Assert.Null(Radnik("pera"));
    }

    [Fact]
    public void IzmenaSatniceRadnika()
    {
        Klikni(Radnik("mika").izmeni);
        Assert.Equal("600", Polje("inputSatnica"));
        // The edit form must not show the worker's stored password in plain text.
        Assert.NotEqual("lmika" + firma, Polje("inputLozinka"));
        Upisi("inputSatnica", "650");
        Klikni(Panel.dodajRadnika);
        Assert.Equal("Radnik uspesno izmenjen", Poruka);
        Assert.Equal("650", Tekst(Radnik("mika"), "satnica"));
    }

    [Fact]
    public void BrisanjeRadnika()
    {
        Klikni(Radnik("mika").obrisi);
        Assert.Contains("mika", Pitanje);
        Odgovori(1);
        Assert.Equal("Radnik uspesno obrisan", Poruka);
        Assert.Null(Radnik("mika"));
        Assert.NotNull(Radnik("zika"));
        Klikni(Radnik("zika").obrisi);
        Odgovori(1);
        Assert.Equal("Nema registrovanih radnika", Poruka);
        Assert.Empty(Skripte<RadnikScript>());
    }

    [Fact]
    public void OdgovorNeNeBriseRadnika()
    {
        Klikni(Radnik("mika").obrisi);
        Odgovori(-1);
        Pokreni();
        Assert.NotNull(Radnik("mika"));
    }

    [Fact]
    public void UpisSatniceZaOdabraneRadnike()
    {
        // Selecting all and then toggling zika leaves only mika selected, so zika must end with no
        // entries.
        Klikni(Panel.odaberiSveRadnike);
        Klikni(Radnik("zika").selektuj);
        Klikni(Panel.prikaziUpisSatnice);
        Klikni(Panel.upisiSatnicu);
        Assert.Equal("Satnice uspesno upisane", Poruka);
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Ceka radnika", Statusi.Single());
        // Saved without typing times, the form writes 08:00 to 16:00. Start and end are shown on
        // two lines.
        Assert.Equal("08:00:00\n16:00:00", Tekst(Satnice[0], "sati"));
        Klikni(Radnik("zika").pregledaj);
        Assert.Equal("Nema upisanih satnica za izabranog radnika", Poruka);
    }

    [Fact]
    public void UpisSatniceBezOdabranogRadnika()
    {
        Klikni(Panel.prikaziUpisSatnice);
        Assert.Equal("Niste selektovali nijedog radnika", Poruka);
        Assert.Null(UnityEngine.GameObject.Find("unosSatnice"));
    }

    [Theory]
    [InlineData("8", "00", "16", "00", "Pocetak rada mora da bude u fromatu HH-MM")]
    [InlineData("08", "00", "24", "00", "Sat moze da ima najvecu vrednst 23")]
    [InlineData("08", "00", "16", "60", "Minut moze da ima najvecu vrednst 59")]
    [InlineData("16", "00", "16", "00", "Pocetak rada mora da bude pre kraja rada")]
    public void UpisSatniceProveravaVreme(string pocetakSati, string pocetakMinuti, string krajSati, string krajMinuti, string poruka)
    {
        Klikni(Radnik("mika").selektuj);
        Klikni(Panel.prikaziUpisSatnice);
        UnesiVreme(pocetakSati, pocetakMinuti, krajSati, krajMinuti);
        Klikni(Panel.upisiSatnicu);
        Assert.Equal(poruka, Poruka);
        Klikni(Radnik("mika").pregledaj);
        // A rejected time must not create any entry.
        Assert.Empty(Satnice);
    }

    [Fact]
    public void PregledSatnicaSaIznosom()
    {
        NovaSatnica(mika, "Upisano", "08:00:00/12:30:00");
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Upisano", Statusi.Single());
        // 08:00 to 12:30 is 4.5 hours, and at 600 that is 2700, shown as rate/amount.
        Assert.Equal("600/2700", Tekst(Satnice[0], "isplata"));
    }

    [Fact]
    public void StatusiKojeVidiPoslodavac()
    {
        SatniceSvihStatusa(mika);
        Klikni(Radnik("mika").pregledaj);
        // An entry waiting for the employer shows a blank status. Only the Upisano entry can be
        // selected for payment, and only one row offers accept or edit.
        Assert.Equal(new[] { "Ceka radnika", "", "Upisano", "Isplaceno" }, Statusi);
        Assert.Equal(new[] { false, false, true, false }, Satnice.Select(s => s.selectBox.activeSelf));
        Assert.Single(Skripte<prihvatiIzmeniScript>());
    }

    [Fact]
    public void PrihvatanjeSatniceKojuJeRadnikIzmenio()
    {
        NovaSatnica(mika, "Ceka poslodavca");
        Klikni(Radnik("mika").pregledaj);
        Klikni(Skripte<prihvatiIzmeniScript>().Single().Prihvati);
        Assert.Equal("Satnica je prihvacena", Poruka);
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Upisano", Statusi.Single());
    }

    [Fact]
    public void IzmenaSatniceVracaRadniku()
    {
        NovaSatnica(mika, "Ceka poslodavca");
        Klikni(Radnik("mika").pregledaj);
        Klikni(Skripte<prihvatiIzmeniScript>().Single().izmeni);
        UnesiVreme("10", "15", "18", "45");
        // An entry the employer edits goes back to waiting for the worker.
        Klikni(Panel.iss.imzeni);
        Assert.Equal("Satnica uspesno izmenjea", Poruka);
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Ceka radnika", Statusi.Single());
        Assert.Equal("10:15:00\n18:45:00", Tekst(Satnice[0], "sati"));
    }

    [Fact]
    public void IsplataOdabranihSatnica()
    {
        NovaSatnica(mika, "Upisano");
        NovaSatnica(mika, "Upisano", "08:00:00/12:30:00");
        NovaSatnica(mika, "Ceka radnika");
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Isplati", Tekst(radSaSatnicamaScript.instance, "dugme"));
        Klikni(radSaSatnicamaScript.instance.OdaberiSve);
        Klikni(radSaSatnicamaScript.instance.pritisakNaDugme);
        // Selecting all counts only the two Upisano entries: 4800 for 8 hours plus 2700 for 4.5
        // hours gives 7500. The entry waiting for the worker stays unpaid.
        Assert.Contains("7500", Pitanje);
        Odgovori(1);
        Assert.Equal("Satnice uspesno isplacene", Poruka);
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal(new[] { "Isplaceno", "Isplaceno", "Ceka radnika" }, Statusi);
    }

    [Fact]
    public void IsplataOdbija()
    {
        NovaSatnica(mika, "Upisano");
        Klikni(Radnik("mika").pregledaj);
        Klikni(radSaSatnicamaScript.instance.pritisakNaDugme);
        Assert.Equal("Niste odabrali dan", Poruka);
        Klikni(Satnice[0].odaberi);
        Klikni(radSaSatnicamaScript.instance.pritisakNaDugme);
        // Declining the question must leave the selected entry unpaid.
        Odgovori(-1);
        Klikni(Radnik("mika").pregledaj);
        Assert.Equal("Upisano", Statusi.Single());
    }

    [Fact]
    public void IzmenaSopstvenihPodataka()
    {
        Klikni(Panel.prikaziIzmeniPodatke);
        Assert.Equal(firma, Polje("izmeniImeFirme"));
        Upisi("izmeniIme", "Petar");
        Upisi("izmeniLozinku", "nova" + firma);
        Klikni(Panel.izmeniPodatke);
        // A successful save keeps the panel open with its worker list.
        Assert.Equal("poslodavacPanel", Scena);
        Assert.NotNull(Radnik("mika"));
        Klikni(Panel.prikaziIzmeniPodatke);
        Assert.Equal("Petar", Polje("izmeniIme"));
    }

    [Theory]
    [InlineData("izmeniLozinku", "", "Unesi lozinku")]
    [InlineData("izmeniEmail", "pera.rs", "Unesite ispravni email")]
    public void FormaSopstvenihPodatakaOdbija(string polje, string vrednost, string poruka)
    {
        Klikni(Panel.prikaziIzmeniPodatke);
        Upisi("izmeniIme", "Petar");
        Upisi(polje, vrednost);
        Klikni(Panel.izmeniPodatke);
        Assert.Equal(poruka, Poruka);
        Pokreni();
        Klikni(Panel.prikaziIzmeniPodatke);
        // "Pera" is the name NovaFirma gave, so the rejected edit was not saved.
        Assert.Equal("Pera", Polje("izmeniIme"));
    }
}
