/*
 * Pairs a financial report email form with the id of its entity.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class EntityReportEmailForm
{
    public FinancialReportEmailForm EmailForm { get; set; }
    public int EntityId { get; set; }
}
