/*
 * One proposed invoice item: product id and identifier, display name, quantity, unit price,
 * discount percent and a stored line total.
 */
namespace Qualara.Insights.Web.ServiceClients;

public class AssistantInvoiceProposalItem
{
    public decimal DiscountPercent { get; set; }

    public required string DisplayName { get; set; }

    public decimal LineTotal { get; set; }

    public int ProductId { get; set; }

    public required string ProductIdentifier { get; set; }

    public decimal Quantity { get; set; }

    public decimal UnitPrice { get; set; }
}
