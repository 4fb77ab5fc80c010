namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// A product in the fictional demo assortment. <see cref="CostPrice"/> and <see cref="SalesPrice"/> are integer
/// values, and every product costs less than it sells for. <see cref="ProductKind"/> holds the product kind
/// written to the import file.
/// </summary>
public sealed record DemoProduct(
    string Identifier,
    string DisplayName,
    string CategoryIdentifier,
    int CostPrice,
    int SalesPrice,
    string ProductKind);

/// <summary>
/// The fictional demo assortment: six product categories in the forestry/garden-equipment style with
/// 40 stock products. Identifiers are prefixed DEMO_ so every row is clearly synthetic. Used by the demo
/// data constructor.
/// </summary>
public static class DemoAssortment
{
    /// <summary>
    /// The six product categories. They are imported BEFORE the products that reference them.
    /// </summary>
    public static IReadOnlyList<DemoCategory> Categories { get; } = new[]
    {
        new DemoCategory("DEMO_HAVE", "Havemaskiner"),
        new DemoCategory("DEMO_SKOV", "Skovbrug"),
        new DemoCategory("DEMO_RESV", "Reservedele og forbrug"),
        new DemoCategory("DEMO_MOEB", "Havemøbler og grill"),
        new DemoCategory("DEMO_SIKR", "Arbejdstøj og sikkerhed"),
        new DemoCategory("DEMO_PLNT", "Have og planter")
    };

    /// <summary>
    /// The 40 demo products, all of kind <c>Stock</c>.
    /// </summary>
    public static IReadOnlyList<DemoProduct> Products { get; } = new[]
    {
        // Havemaskiner (lawn mowers / garden machines)
        new DemoProduct("DEMO_HAVE_001", "Plæneklipper el 34cm", "DEMO_HAVE", 1400, 2395, "Stock"),
        new DemoProduct("DEMO_HAVE_002", "Plæneklipper benzin 46cm", "DEMO_HAVE", 2200, 3695, "Stock"),
        new DemoProduct("DEMO_HAVE_003", "Selvkørende plæneklipper 53cm", "DEMO_HAVE", 4200, 7095, "Stock"),
        new DemoProduct("DEMO_HAVE_004", "Havetraktor 20HK", "DEMO_HAVE", 18000, 29995, "Stock"),
        new DemoProduct("DEMO_HAVE_005", "Robotplæneklipper 1500m2", "DEMO_HAVE", 6500, 10995, "Stock"),
        new DemoProduct("DEMO_HAVE_006", "Vertikalskærer benzin", "DEMO_HAVE", 1900, 3195, "Stock"),
        new DemoProduct("DEMO_HAVE_007", "Havetrailer 300kg", "DEMO_HAVE", 900, 1495, "Stock"),

        // Skovbrug (forestry power tools)
        new DemoProduct("DEMO_SKOV_001", "Motorsav 40cc 16\"", "DEMO_SKOV", 2400, 3995, "Stock"),
        new DemoProduct("DEMO_SKOV_002", "Motorsav prof 60cc 20\"", "DEMO_SKOV", 5200, 8795, "Stock"),
        new DemoProduct("DEMO_SKOV_003", "Batteri-motorsav 36V", "DEMO_SKOV", 2800, 4695, "Stock"),
        new DemoProduct("DEMO_SKOV_004", "Buskrydder 40cc", "DEMO_SKOV", 2100, 3495, "Stock"),
        new DemoProduct("DEMO_SKOV_005", "Hækkeklipper benzin", "DEMO_SKOV", 1600, 2695, "Stock"),
        new DemoProduct("DEMO_SKOV_006", "Løvblæser benzin", "DEMO_SKOV", 1200, 1995, "Stock"),
        new DemoProduct("DEMO_SKOV_007", "Flishugger 15HK", "DEMO_SKOV", 8500, 14295, "Stock"),

        // Reservedele og forbrug (spare parts and consumables)
        new DemoProduct("DEMO_RESV_001", "Savkæde 15\" .325", "DEMO_RESV", 85, 145, "Stock"),
        new DemoProduct("DEMO_RESV_002", "Sværd 15\" .325", "DEMO_RESV", 180, 299, "Stock"),
        new DemoProduct("DEMO_RESV_003", "Kædeolie 1L", "DEMO_RESV", 32, 55, "Stock"),
        new DemoProduct("DEMO_RESV_004", "2-takt olie 1L", "DEMO_RESV", 45, 75, "Stock"),
        new DemoProduct("DEMO_RESV_005", "Trimmertråd 2.4mm 15m", "DEMO_RESV", 60, 99, "Stock"),
        new DemoProduct("DEMO_RESV_006", "Luftfilter universal", "DEMO_RESV", 40, 69, "Stock"),
        new DemoProduct("DEMO_RESV_007", "Tændrør", "DEMO_RESV", 22, 39, "Stock"),
        new DemoProduct("DEMO_RESV_008", "Benzindunk 5L", "DEMO_RESV", 55, 95, "Stock"),

        // Havemøbler og grill (garden furniture and grills)
        new DemoProduct("DEMO_MOEB_001", "Havemøbelsæt 6 pers", "DEMO_MOEB", 3200, 5395, "Stock"),
        new DemoProduct("DEMO_MOEB_002", "Loungesæt hjørne", "DEMO_MOEB", 5500, 9295, "Stock"),
        new DemoProduct("DEMO_MOEB_003", "Gasgrill 3 brændere", "DEMO_MOEB", 2400, 3995, "Stock"),
        new DemoProduct("DEMO_MOEB_004", "Kulgrill Ø57", "DEMO_MOEB", 650, 1095, "Stock"),
        new DemoProduct("DEMO_MOEB_005", "Parasol 3m", "DEMO_MOEB", 700, 1195, "Stock"),
        new DemoProduct("DEMO_MOEB_006", "Havestol stabelbar", "DEMO_MOEB", 400, 675, "Stock"),

        // Arbejdstøj og sikkerhed (work clothing and safety gear)
        new DemoProduct("DEMO_SIKR_001", "Skovhjelm med visir og høreværn", "DEMO_SIKR", 320, 545, "Stock"),
        new DemoProduct("DEMO_SIKR_002", "Sikkerhedsbukser klasse 1", "DEMO_SIKR", 650, 1095, "Stock"),
        new DemoProduct("DEMO_SIKR_003", "Skovhandsker", "DEMO_SIKR", 90, 149, "Stock"),
        new DemoProduct("DEMO_SIKR_004", "Sikkerhedsstøvler S3", "DEMO_SIKR", 550, 925, "Stock"),
        new DemoProduct("DEMO_SIKR_005", "Høreværn", "DEMO_SIKR", 120, 199, "Stock"),
        new DemoProduct("DEMO_SIKR_006", "Skovjakke", "DEMO_SIKR", 480, 795, "Stock"),

        // Have og planter (garden and plants)
        new DemoProduct("DEMO_PLNT_001", "Plænegødning 10kg", "DEMO_PLNT", 85, 145, "Stock"),
        new DemoProduct("DEMO_PLNT_002", "Plantejord 40L", "DEMO_PLNT", 35, 59, "Stock"),
        new DemoProduct("DEMO_PLNT_003", "Græsfrø 5kg", "DEMO_PLNT", 140, 235, "Stock"),
        new DemoProduct("DEMO_PLNT_004", "Haveredskabssæt 3 dele", "DEMO_PLNT", 180, 299, "Stock"),
        new DemoProduct("DEMO_PLNT_005", "Haveslange 20m", "DEMO_PLNT", 160, 269, "Stock"),
        new DemoProduct("DEMO_PLNT_006", "Krukke terrakotta 40cm", "DEMO_PLNT", 90, 149, "Stock"),
    };
}
