/*
 * Links a product to another product number by a relation type.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Relation
{
    public required string ProductNumber { get; set; }

    public required string RelationType { get; set; }
}
