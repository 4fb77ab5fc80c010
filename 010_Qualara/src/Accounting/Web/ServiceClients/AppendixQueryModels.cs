/*
 * AppendixSettlementKey names an actor's appendix within a context organizational unit.
 * AppendixSettlementState gives its actor amount, settled amount and financial entry count.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixSettlementKey {
    public int ActorId { get; set; }
    public int AppendixNumber { get; set; }
    public int ContextOrganizationalUnitId { get; set; }
}

public class AppendixSettlementState {
    public decimal ActorAmount { get; set; }
    public int FinancialEntriesCount { get; set; }
    public decimal SettledAmount { get; set; }
}
