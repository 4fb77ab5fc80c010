/*
 * Result splitting an actor's amount into booked, draft-entry and total decimal values.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorAmountResult
{
    public decimal BookedAmount { get; set; }

    public decimal DraftEntriesAmount { get; set; }

    public decimal TotalAmount { get; set; }
}
