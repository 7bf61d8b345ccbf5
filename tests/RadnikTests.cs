/*
 * Exercises the worker panel for a worker named mika in a freshly created firm. Each test seeds
 * hour entries on the server first and only then logs in as mika, so the panel lists them on
 * arrival. The tests cover which statuses the worker sees, accepting an entry, sending an edited
 * entry back to the employer, summing selected entries and editing the worker's own details.
 * Rejected input is confirmed by restarting and checking that nothing changed.
 */
using System.Linq;
using Xunit;

public class RadnikTests : Igra
{
    readonly string firma;
    readonly int mika;

    /// <summary>
    /// Unlike the employer tests, there is no login here, so entries created in a test appear when
    /// that test logs in.
    /// </summary>
    public RadnikTests()
    {
        firma = NovaFirma();
        mika = NoviRadnik(firma, "mika");
    }

    [Fact]
    public void PregledSopstvenihSatnica()
    {
        NovaSatnica(mika, "Upisano");
        NovaSatnica(mika, "Isplaceno");
        PrijaviRadnika(firma, "mika");
        Assert.Equal(new[] { "Upisano", "Isplaceno" }, Statusi);
        // Default 8 hours at 600 gives 4800.
        Assert.Equal("600/4800", Tekst(Satnice[0], "isplata"));
    }

    [Fact]
    public void StatusiKojeVidiRadnik()
    {
        SatniceSvihStatusa(mika);
        PrijaviRadnika(firma, "mika");
        // Mirrors the employer view: an entry waiting for the worker shows a blank status, and
        // only Upisano can be selected.
        Assert.Equal(new[] { "", "Ceka poslodavca", "Upisano", "Isplaceno" }, Statusi);
        Assert.Equal(new[] { false, false, true, false }, Satnice.Select(s => s.selectBox.activeSelf));
        Assert.Single(Skripte<prihvatiIzmeniScript>());
    }

    [Fact]
    public void PrihvatanjeSatnice()
    {
        NovaSatnica(mika, "Ceka radnika");
        PrijaviRadnika(firma, "mika");
        Klikni(Skripte<prihvatiIzmeniScript>().Single().Prihvati);
        Assert.Equal("Satnica je prihvacena", Poruka);
        Assert.Equal("Upisano", Statusi.Single());
    }

    [Fact]
    public void IzmenaSatniceVracaPoslodavcu()
    {
        NovaSatnica(mika, "Ceka radnika", "09:00:00/12:00:00");
        PrijaviRadnika(firma, "mika");
        Klikni(Skripte<prihvatiIzmeniScript>().Single().izmeni);
        Klikni(radnikPanelScript.instance.iss.imzeni);
        Assert.Equal("Satnica uspesno izmenjea", Poruka);
        Assert.Equal("Ceka poslodavca", Statusi.Single());
        // Saving the edit form without typing stores its default 08:00 to 16:00, not the entry's
        // 09:00 to 12:00.
        Assert.Equal("08:00:00\n16:00:00", Tekst(Satnice[0], "sati"));
    }

    [Theory]
    [InlineData("123", "00", "16", "00", "Pocetak rada mora da bude u fromatu HH-MM")]
    [InlineData("24", "00", "16", "00", "Sat moze da ima najvecu vrednst 23")]
    [InlineData("08", "75", "16", "00", "Minut moze da ima najvecu vrednst 59")]
    [InlineData("16", "30", "16", "00", "Pocetak rada mora da bude pre kraja rada")]
    public void IzmenaSatniceProveravaVreme(string pocetakSati, string pocetakMinuti, string krajSati, string krajMinuti, string poruka)
    {
        NovaSatnica(mika, "Ceka radnika");
        PrijaviRadnika(firma, "mika");
        Klikni(Skripte<prihvatiIzmeniScript>().Single().izmeni);
        UnesiVreme(pocetakSati, pocetakMinuti, krajSati, krajMinuti);
        Klikni(radnikPanelScript.instance.iss.imzeni);
        Assert.Equal(poruka, Poruka);
        Pokreni();
        // The entry keeps its waiting status, shown blank to the worker, so the rejected edit was
        // not saved.
        Assert.Equal("", Statusi.Single());
    }

    [Fact]
    public void SumaOdabranihSatnica()
    {
        NovaSatnica(mika, "Upisano");
        NovaSatnica(mika, "Upisano", "08:00:00/12:30:00");
        NovaSatnica(mika, "Ceka poslodavca");
        PrijaviRadnika(firma, "mika");
        Klikni(Satnice[0].odaberi);
        // Selecting the first row and then all must count each Upisano entry once: 4800 + 2700 =
        // 7500. The entry waiting for the employer is left out.
        Klikni(radSaSatnicamaScript.instance.OdaberiSve);
        Klikni(radSaSatnicamaScript.instance.pritisakNaDugme);
        Assert.Equal("Suma za isplatu izabranih satnica je:\n7500", Poruka);
    }

    [Fact]
    public void IzmenaSopstvenihPodataka()
    {
        PrijaviRadnika(firma, "mika");
        Klikni(radnikPanelScript.instance.prikaziInformacije);
        Assert.Equal("0601234567", Polje("inputBrojTelefona"));
        Upisi("inputBrojTelefona", "0649999999");
        Upisi("inputLozinka", "nova" + firma);
        Klikni(radnikPanelScript.instance.izmeniInformacije);
        Assert.Equal("radnikPanel", Scena);
        Klikni(radnikPanelScript.instance.prikaziInformacije);
        Assert.Equal("0649999999", Polje("inputBrojTelefona"));
    }

    [Theory]
    [InlineData("inputBrojTelefona", "", "Unesite broj telefona")]
    [InlineData("inputEmail", "mika.rs", "Unesite ispravni email")]
    [InlineData("inputEmail", adminEmail, "Email je vec u upotrebi")]
    [InlineData("inputLozinka", adminLozinka, "Lozinka je vec u upotrebi")]
    public void FormaSopstvenihPodatakaOdbija(string polje, string vrednost, string poruka)
    {
        PrijaviRadnika(firma, "mika");
        Klikni(radnikPanelScript.instance.prikaziInformacije);
        Upisi("inputIme", "Mihajlo");
        Upisi(polje, vrednost);
        Klikni(radnikPanelScript.instance.izmeniInformacije);
        Assert.Equal(poruka, Poruka);
        Pokreni();
        Klikni(radnikPanelScript.instance.prikaziInformacije);
        // "mika" is the original name, so the rejected edit changed nothing.
        Assert.Equal("mika", Polje("inputIme"));
    }
}
