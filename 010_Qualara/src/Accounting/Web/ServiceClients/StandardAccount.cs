/*
 * Describes one account in a standard chart of accounts. It links to its chart and, through a
 * nullable id, to a group account of the same type, and it carries a kind, a number, guidance and
 * sum-account details.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows the Id, as in StandardAccount Id=12.
/// </summary>
[DebuggerDisplay("StandardAccount Id={" + nameof(Id) + "}")]
public class StandardAccount
{
    public StandardChartOfAccounts ChartOfAccounts { get; set; }
    public int ChartOfAccountsId { get; set; }
    public string DisplayName { get; set; }
    public StandardAccount GroupAccount { get; set; }
    public int? GroupAccountId { get; set; }
    public StandardAccountGuidance Guidance { get; set; }
    public int Id { get; set; }
    public StandardAccountKind Kind { get; set; }
    public int Number { get; set; }
    public StandardSumAccountDetails SumAccountDetails { get; set; }
}
