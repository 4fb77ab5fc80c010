/*
 * Contract for a type that references a ProductSupplementSet, both as an object and as
 * SupplementSetId, and that has its own Id and an Order number.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public interface ISupplementSetReference
{
    int Id { get; set; }
    int Order { get; set; }
    ProductSupplementSet SupplementSet { get; set; }
    int SupplementSetId { get; set; }
}
