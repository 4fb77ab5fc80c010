/*
 * Result holding a single flag, AllProcessed, which defaults to false.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckAllBookingRequisitionsProcessedResult
{
    public bool AllProcessed { get; set; }
}
