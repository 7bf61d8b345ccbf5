// Zamena za bekend (stand-in), ne pravi bekend: mali ASP.NET Core server na localhost:3333 sa podacima u memoriji
// i svim putanjama koje skripte iz src/ pozivaju. Admin nalog se cita iz appsettings.json.
using System.Globalization;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var app = builder.Build();
var korisnici = new List<Korisnik> { builder.Configuration.GetSection("admin").Get<Korisnik>() };
var satnice = new List<Satnica>();
int brojac = 1;
korisnici[0].id = brojac;

Korisnik Firma(string ime_firme) => korisnici.Find(k => k.rola == "poslodavac" && k.ime_firme == ime_firme);
Korisnik PoId(string id) => korisnici.Find(k => k.id == int.Parse(id));
Satnica SatnicaPoId(string id) => satnice.Find(s => s.id == int.Parse(id));
object Radnik(Korisnik k) => new { k.id, k.ime, k.prezime, k.email, k.lozinka, k.broj_telefona, k.ime_firme, k.satnica };
object Radnici(Func<Korisnik, bool> uslov) => korisnici.Where(k => k.rola == "radnik" && uslov(k)).Select(Radnik).ToList();

//popunjava polja korisnika koja forma salje
Korisnik Popuni(Korisnik k, IFormCollection f)
{
    foreach (var p in typeof(Korisnik).GetProperties().Where(p => p.PropertyType == typeof(string) && f.ContainsKey(p.Name)))
        p.SetValue(k, f[p.Name].ToString());
    return k;
}

//novo ime firme prelazi i na njene radnike
string IzmeniFirmu(Korisnik poslodavac, IFormCollection f)
{
    foreach (var r in korisnici.Where(k => k.rola == "radnik" && k.ime_firme == poslodavac.ime_firme))
        r.ime_firme = f["ime_firme"];
    Popuni(poslodavac, f);
    return "Uspesno";
}

void Post(string putanja, Func<IFormCollection, object> obrada) =>
    app.MapPost(putanja, async (HttpRequest zahtev) => obrada(await zahtev.ReadFormAsync()));

app.MapGet("/", () => "UspesnoPovezivanje");

Post("/prijava", f => korisnici
    .Where(k => k.email == f["email"] && k.lozinka == f["lozinka"] && (k.rola == "admin" || Firma(k.ime_firme)?.moze_da_koristi == "1"))
    .Select(k => new { k.id, k.ime, k.prezime, k.email, k.lozinka, k.rola, k.ime_firme }).ToList());

app.MapGet("/admin", () => korisnici.Where(k => k.rola == "poslodavac").Select(k => new { k.ime_firme, k.moze_da_koristi }));

Post("/admin/dodajPoslodavca", f =>
{
    if (korisnici.Any(k => k.email == f["email"])) return "Email je vec u upotrebi";
    if (Firma(f["ime_firme"]) != null) return "Firma sa tim imenom vec postoji";
    korisnici.Add(Popuni(new Korisnik { id = ++brojac, rola = "poslodavac" }, f));
    return "Uspesno";
});

Post("/admin/ucitajPodatkeOPoslodavcu", f => korisnici.Where(k => k == Firma(f["ime_firme"]))
    .Select(k => new { k.ime, k.prezime, k.email, k.lozinka, k.ime_firme, k.moze_da_koristi }).ToList());

Post("/admin/izmeniPoslodavca", f => IzmeniFirmu(Firma(f["ime_firme_staro"]), f));

Post("/admin/obrisiPoslodavca", f =>
{
    var firma = korisnici.Where(k => k.rola != "admin" && k.ime_firme == f["ime_firme"]).ToList();
    satnice.RemoveAll(s => firma.Any(k => k.id == s.radnik_id));
    korisnici.RemoveAll(firma.Contains);
    return "Uspesno";
});

Post("/poslodavac", f => Radnici(k => k.ime_firme == f["ime_firme"]));

Post("/poslodavac/dodajRadnika", f =>
{
    if (korisnici.Any(k => k.email == f["email"])) return "Email je vec u upotrebi";
    korisnici.Add(Popuni(new Korisnik { id = ++brojac, rola = "radnik" }, f));
    return "Uspesno";
});

Post("/poslodavac/izmeniRadnika", f =>
{
    PoId(f["id"]).satnica = f["satnica"];
    return "Uspesno";
});

Post("/poslodavac/obrisiRadnika", f =>
{
    var radnik = korisnici.Find(k => k.rola == "radnik" && k.email == f["email"]);
    satnice.RemoveAll(s => s.radnik_id == radnik.id);
    korisnici.Remove(radnik);
    return "Uspesno";
});

Post("/poslodavac/izmeniSopstvenePodatke", f => IzmeniFirmu(Firma(f["staro_ime"]), f));

Post("/poslodavac/upisiSatnicu", f =>
{
    var idovi = f["idoviRadnika"].ToString().Split(',');
    var iznosi = f["satniceRadnika"].ToString().Split(',');
    for (int i = 0; i < idovi.Length; i++)
        satnice.Add(new Satnica
        {
            id = ++brojac, radnik_id = int.Parse(idovi[i]), korisnik_id_poslodavac = int.Parse(f["korisnik_id_poslodavac"]),
            status = f["status"], datum = f["datum"], sati_od_do = f["sati_od_do"], satnica = float.Parse(iznosi[i], CultureInfo.InvariantCulture)
        });
    return "Uspesno";
});

Post("/poslodavac/isplatiRadnika", f =>
{
    foreach (var id in f["id"].ToString().Split(','))
        SatnicaPoId(id).status = "Isplaceno";
    return "Uspesno";
});

Post("/radnik", f => Radnici(k => k.id == int.Parse(f["korisnik_id"])));

Post("/ucitajSatnice", f => satnice.Where(s => s.radnik_id == int.Parse(f["id"]))
    .Select(s => new { s.id, s.status, s.datum, s.sati_od_do, s.satnica }).ToList());

Post("/prihvatiSatnicu", f =>
{
    SatnicaPoId(f["id"]).status = "Upisano";
    return "Uspesno";
});

Post("/izmeniSatnicu", f =>
{
    var satnica = SatnicaPoId(f["id"]);
    satnica.status = f["status"];
    satnica.sati_od_do = f["sati_od_do"];
    return "Uspesno";
});

Post("/radnik/izmeniInformacije", f =>
{
    var radnik = PoId(f["id"]);
    if (korisnici.Any(k => k != radnik && k.email == f["email"])) return "Email je vec u upotrebi";
    if (korisnici.Any(k => k != radnik && k.lozinka == f["lozinka"])) return "Lozinka je vec u upotrebi";
    Popuni(radnik, f);
    return "Uspesno";
});

app.Run("http://localhost:3333");

class Korisnik
{
    public int id { get; set; }
    public string ime { get; set; }
    public string prezime { get; set; }
    public string email { get; set; }
    public string lozinka { get; set; }
    public string rola { get; set; }
    public string ime_firme { get; set; }
    public string moze_da_koristi { get; set; }
    public string broj_telefona { get; set; }
    public string satnica { get; set; }
}

class Satnica
{
    public int id, radnik_id, korisnik_id_poslodavac;
    public string status, datum, sati_od_do;
    public float satnica;
}
