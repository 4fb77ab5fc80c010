/*
 * Result of a reserve allocation, made up of a code, the quantity in stock and line items; Items
 * starts as an empty list.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReserveResult
{
    public AllocateReserveResultCode Code { get; set; }
    public List<AllocateReserveResultItem> Items { get; set; }
    public decimal QuantityInStock { get; set; }

    public AllocateReserveResult()
    {
        Items = new List<AllocateReserveResultItem>();
    }
}
