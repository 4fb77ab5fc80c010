/*
 * Result type that exposes only the Kind of a rental cancellation outcome.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductInstanceRentalResult
{
    public CancelProductInstanceRentalResultKind Kind { get; set; }
}
