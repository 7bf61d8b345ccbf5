/*
 * Checks where login leads: with no server the app stays on Loading, and otherwise each role lands
 * on its own panel. Wrong or missing credentials, and firms barred from use, stay on LogIn with a
 * message. A remembered login survives a restart, while logging out keeps only the email.
 */
using Xunit;

/// <summary>
/// Placed in the collection that Redosled runs first, because the server, once started, is never
/// stopped.
/// </summary>
[Collection("bez servera")]
public class BezServeraTests : Igra
{
    /// <summary>
    /// Passing false skips starting the server, so the app finds nothing to connect to.
    /// </summary>
    public BezServeraTests() : base(false)
    {
    }

    [Fact]
    public void BezServeraOstajeLoadingSaPorukom()
    {
        Assert.Equal("Loading", Scena);
        Assert.Equal("Server is offline", Poruka);
    }
}

public class PrijavaTests : Igra
{
    [Fact]
    public void ServerDostupanOtvaraLogIn()
    {
        Assert.Equal("LogIn", Scena);
        // No message object exists when login opens normally.
        Assert.Null(Poruka);
    }

    [Fact]
    public void PrijavaOtvaraPanelRole()
    {
        string firma = NovaFirma();
        NoviRadnik(firma, "mika");
        Prijavi(adminEmail, adminLozinka);
        Assert.Equal("adminPanel", Scena);
        Odjavi();
        PrijaviFirmu(firma);
        Assert.Equal("poslodavacPanel", Scena);
        Odjavi();
        PrijaviRadnika(firma, "mika");
        Assert.Equal("radnikPanel", Scena);
    }

    [Theory]
    [InlineData("", adminLozinka, "Niste uneli email adresu")]
    [InlineData(adminEmail, "", "Niste uneli lozinku adresu")]
    [InlineData(adminEmail, "pogresna", "Pogresan email ili lozinka")]
    public void PrijavaOdbija(string email, string lozinka, string poruka)
    {
        Prijavi(email, lozinka);
        Assert.Equal("LogIn", Scena);
        Assert.Equal(poruka, Poruka);
    }

    [Fact]
    public void FirmaKojaNeMozeDaKoristiOstajeNaLogIn()
    {
        // A firm created with "0" cannot log in, and neither can its worker.
        string firma = NovaFirma("0");
        NoviRadnik(firma, "mika");
        PrijaviFirmu(firma);
        Assert.Equal("LogIn", Scena);
        Assert.Equal("Pogresan email ili lozinka", Poruka);
        PrijaviRadnika(firma, "mika");
        Assert.Equal("LogIn", Scena);
    }

    [Fact]
    public void SledecePokretanjePrijavljujeSamo()
    {
        Prijavi(adminEmail, adminLozinka);
        // The login saved in the preferences file during this test logs in again on restart.
        Pokreni();
        Assert.Equal("adminPanel", Scena);
    }

    [Fact]
    public void OdjavaVracaNaLogInSaUpamcenimEmailom()
    {
        Prijavi(adminEmail, adminLozinka);
        Odjavi();
        Assert.Equal("LogIn", Scena);
        Pokreni();
        Assert.Equal("LogIn", Scena);
        Assert.Equal(adminEmail, Polje("inputEmail"));
        // Logging out keeps the email for the next start but not the password.
        Assert.Equal("", Polje("inputLozinka"));
    }
}
