/*
 * Builds a fixed Danish demo set of suppliers and customers once, during static initialization,
 * from the name, city and street tables. The two public properties call BuildSuppliers and
 * BuildCustomers. These pick cities and streets by index modulo table length. They also derive
 * identifiers, emails, phone and tax numbers from the loop index, so every run yields identical
 * data. Slug turns names into ASCII email parts, and FormatPhone and FormatCvr pad numbers to
 * eight digits.
 */
namespace Qualara.SyncTool.Ai.DemoData;

public sealed record DemoSupplier(
    string Identifier,
    string Organization,
    string AddressLine1,
    string ZipCode,
    string City,
    string Country,
    string Email,
    string Phone,
    string CompanyTaxNumber);

public sealed record DemoCustomer(
    string Identifier,
    string? Organization,
    string? FirstName,
    string? LastName,
    string AddressLine1,
    string ZipCode,
    string City,
    string Country,
    string Email,
    string? CompanyTaxNumber);

public static class DemoActors
{
    private const string Country = "Danmark";
    /// <summary>
    /// Must not exceed CompanyCustomerNames.Length (20), because BuildCustomers indexes that array
    /// directly.
    /// </summary>
    private const int CompanyCustomerCount = 20;
    /// <summary>
    /// 180 equals 30 first names times 6 last names, so every person gets a distinct name pair and
    /// LastNames never wraps.
    /// </summary>
    private const int PersonCustomerCount = 180;

    private static readonly (string Zip, string City)[] Cities =
    [
        ("9000", "Aalborg"), ("8000", "Aarhus"), ("5000", "Odense"), ("7100", "Vejle"),
        ("6000", "Kolding"), ("4000", "Roskilde"), ("2600", "Glostrup"), ("8900", "Randers"),
        ("7400", "Herning"), ("6700", "Esbjerg"), ("8600", "Silkeborg"), ("5700", "Svendborg"),
        ("3400", "Hillerød"), ("4700", "Næstved"), ("8700", "Horsens"), ("9800", "Hjørring"),
        ("7500", "Holstebro"), ("6800", "Varde"), ("4200", "Slagelse"), ("4600", "Køge"),
    ];

    private static readonly string[] Streets =
    [
        "Industrivej", "Havnegade", "Skovvej", "Bygaden", "Værkstedsvej", "Engvej",
        "Møllevej", "Stationsvej", "Parkvej", "Birkevej", "Egevej", "Lærkevej",
        "Nørregade", "Søndergade", "Vestergade", "Østergade", "Hovedgaden", "Fabriksvej",
        "Lundevej", "Ahornvej",
    ];

    private static readonly string[] SupplierNames =
    [
        "Nordisk Havemaskiner A/S",
        "Skovudstyr Danmark ApS",
        "GreenPro Distribution A/S",
        "Motorsavscenter Jylland ApS",
        "Reservedele Grossisten A/S",
        "Kæde & Sværd Import ApS",
        "Arbejdstøj Eksperten A/S",
        "SikkerhedsGear Nordic ApS",
        "HaveMøbler Import A/S",
        "Grill & Udeliv Distribution ApS",
        "PlanteGrossisten Fyn A/S",
        "Trædgårdsteknik ApS",
    ];

    private static readonly string[] CompanyCustomerNames =
    [
        "Grøn Anlæg & Pleje ApS",
        "SkovService Vest A/S",
        "Anlægsgartner Holm ApS",
        "Vejle Kommune Park & Vej",
        "Golfklubben Bakkedal",
        "Entreprenør Skovdal A/S",
        "HaveHjælpen ApS",
        "Grøn Vækst Landskab A/S",
        "Skov & Natur Entreprise ApS",
        "GolfCenter Nord A/S",
        "Anlæg & Belægning Syd ApS",
        "Kommunal Materielgård Odense",
        "Træpleje Danmark A/S",
        "Have & Park Service ApS",
        "Naturplejerne I/S",
        "Grønne Områder A/S",
        "Skoventreprenør Bjerg ApS",
        "Golfbanen Lindeskov",
        "Anlægsgartnerfirmaet Eng ApS",
        "Herning Kommune Driftsafdeling",
    ];

    private static readonly string[] FirstNames =
    [
        "Anders", "Mette", "Lars", "Anne", "Søren", "Kirsten", "Peter", "Hanne", "Jens", "Bente",
        "Michael", "Susanne", "Henrik", "Lene", "Thomas", "Camilla", "Morten", "Pia", "Niels", "Marianne",
        "Christian", "Louise", "Martin", "Charlotte", "Rasmus", "Maria", "Jakob", "Ida", "Kasper", "Sofie",
    ];

    private static readonly string[] LastNames =
    [
        "Jensen", "Nielsen", "Hansen", "Pedersen", "Andersen", "Christensen", "Larsen", "Sørensen",
        "Rasmussen", "Jørgensen", "Petersen", "Madsen", "Kristensen", "Olsen", "Thomsen", "Christiansen",
        "Poulsen", "Johansen", "Møller", "Mortensen",
    ];

    /// <summary>
    /// Static initializers run in textual order, so these must stay below the tables; moved above
    /// them, the builders would read null arrays.
    /// </summary>
    public static IReadOnlyList<DemoSupplier> Suppliers { get; } = BuildSuppliers();
    public static IReadOnlyList<DemoCustomer> Customers { get; } = BuildCustomers();

    private static List<DemoSupplier> BuildSuppliers()
    {
        var suppliers = new List<DemoSupplier>(SupplierNames.Length);

        for (var i = 0; i < SupplierNames.Length; i++)
        {
            var name = SupplierNames[i];
            // With 12 suppliers and 20 cities the modulo never wraps, so supplier i simply gets
            // city i.
            var (zip, city) = Cities[i % Cities.Length];
            var street = Streets[i % Streets.Length];
            // The "000" format pads to three digits, giving DEMO-SUP-001 through DEMO-SUP-012.
            var identifier = $"DEMO-SUP-{i + 1:000}";
            var email = $"salg@{Slug(name)}.dk";
            var phone = FormatPhone(70000000 + i + 1);
            // For i = 0 the seed is 30000137, which FormatCvr turns into "40000137".
            var cvr = FormatCvr(30000000 + (i + 1) * 137);

            suppliers.Add(new DemoSupplier(
                identifier,
                name,
                $"{street} {10 + i * 2}",
                zip,
                city,
                Country,
                email,
                phone,
                cvr));
        }

        return suppliers;
    }

    private static List<DemoCustomer> BuildCustomers()
    {
        var customers = new List<DemoCustomer>(CompanyCustomerCount + PersonCustomerCount);

        for (var i = 0; i < CompanyCustomerCount; i++)
        {
            var name = CompanyCustomerNames[i];
            var (zip, city) = Cities[i % Cities.Length];
            // The offset of 3 gives a company a different street from the supplier at the same
            // index.
            var street = Streets[(i + 3) % Streets.Length];
            var identifier = $"DEMO-CUS-{i + 1:0000}";
            var email = $"kontakt@{Slug(name)}.dk";
            // For i = 0 the seed is 25000211, which FormatCvr turns into "35000211".
            var cvr = FormatCvr(25000000 + (i + 1) * 211);

            customers.Add(new DemoCustomer(
                identifier,
                name,
                FirstName: null,
                LastName: null,
                $"{street} {5 + i * 3}",
                zip,
                city,
                Country,
                email,
                cvr));
        }

        for (var i = 0; i < PersonCustomerCount; i++)
        {
            var first = FirstNames[i % FirstNames.Length];
            // Advances once per full pass of FirstNames: i 0 to 29 gives Jensen, 30 to 59 gives
            // Nielsen.
            var last = LastNames[(i / FirstNames.Length) % LastNames.Length];
            // Continues numbering after the companies, so the first person is DEMO-CUS-0021 and
            // identifiers never collide.
            var sequence = CompanyCustomerCount + i + 1;
            var (zip, city) = Cities[i % Cities.Length];
            var street = Streets[(i + 7) % Streets.Length];
            var identifier = $"DEMO-CUS-{sequence:0000}";

            customers.Add(new DemoCustomer(
                identifier,
                Organization: null,
                first,
                last,
                $"{street} {1 + (i % 120)}",
                zip,
                city,
                Country,
                $"{Slug(first)}.{Slug(last)}{sequence}@example.dk",
                CompanyTaxNumber: null));
        }

        return customers;
    }

    private static string FormatPhone(int number) => number.ToString("00000000");

    private static string FormatCvr(int seed)
    {
        // Maps any non-negative seed into 10000000 to 99999999, so the result always has eight
        // digits and no leading zero.
        var value = seed % 90000000 + 10000000;
        return value.ToString("00000000");
    }

    private static string Slug(string value)
    {
        var builder = new System.Text.StringBuilder(value.Length);
        // Lowercasing first lets the switch match uppercase Æ, Ø and Å too.
        var lower = value.ToLowerInvariant();

        foreach (var ch in lower)
        {
            switch (ch)
            {
                case 'æ':
                    builder.Append("ae");
                    break;
                case 'ø':
                    builder.Append("oe");
                    break;
                case 'å':
                    builder.Append("aa");
                    break;
                default:
                    // Keeps only ASCII letters and digits, dropping spaces, punctuation and
                    // letters such as é. For example, "Kæde & Sværd Import ApS" becomes
                    // "kaedesvaerdimportaps".
                    if (char.IsLetterOrDigit(ch) && ch is <= 'z')
                        builder.Append(ch);
                    break;
            }
        }

        var slug = builder.ToString();
        // Falls back to "demo" when nothing survives, so an email never gets an empty local part
        // or domain.
        return string.IsNullOrEmpty(slug) ? "demo" : slug;
    }
}
