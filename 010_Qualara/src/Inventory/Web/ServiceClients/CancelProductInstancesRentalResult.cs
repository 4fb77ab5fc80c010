/*
 * Batch result that reuses the single-rental result kind to report its outcome.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CancelProductInstancesRentalResult
{
    public CancelProductInstanceRentalResultKind Kind { get; set; }
}
