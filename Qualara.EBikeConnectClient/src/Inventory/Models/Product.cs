/*
 * A product: required general data and relations, with optional availability and bike-specific
 * details.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Product
{
    public required Generic Generic { get; set; }

    public Availability? Availability { get; set; }

    public BikeSpecific? BikeSpecific { get; set; }

    public required List<Relation> Relation { get; set; }
}
