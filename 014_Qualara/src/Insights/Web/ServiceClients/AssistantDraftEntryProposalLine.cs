/*
 * One proposed entry line: account id, name and number, an amount with an IsDebit flag, and a
 * contra account whose id and number are nullable.
 */
namespace Qualara.Insights.Web.ServiceClients;

public class AssistantDraftEntryProposalLine
{
    public int AccountId { get; set; }

    public required string AccountName { get; set; }

    public int AccountNumber { get; set; }

    public decimal Amount { get; set; }

    public int? ContraAccountId { get; set; }

    public string ContraAccountName { get; set; }

    public int? ContraAccountNumber { get; set; }

    public bool IsDebit { get; set; }
}
