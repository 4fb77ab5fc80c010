/*
 * Groups standard VAT types under one standard chart of accounts, which it links by both object
 * and id; VatTypes starts as an empty list.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("StandardVatTypeGroup Id={" + nameof(Id) + "}")]
public class StandardVatTypeGroup
{
    public StandardChartOfAccounts ChartOfAccounts { get; set; }
    public int ChartOfAccountsId { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public IList<StandardVatType> VatTypes { get; set; } = new List<StandardVatType>();
}
