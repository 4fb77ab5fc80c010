/*
 * Model form of a cash payment summary whose items are an Optional read-only list, rather than a
 * mutable list that a constructor initializes.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashPaymentSummaryModel
{
    public string? PaymentOptionDisplayName { get; set; }
    public string? PaymentOptionSystemName { get; set; }
    public Optional<IReadOnlyList<CashPaymentSummaryItemModel>> SummaryItems { get; set; }
}
