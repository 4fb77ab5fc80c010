/*
 * Stored settlement link between two financial entries, holding the settled amount, the actor, the
 * entry kind and creation info; each entry appears both as a navigation property and as an integer
 * key.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("EntrySettlementRelation Id={Id}")]
public class EntrySettlementRelation
{
    public int ActorId { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public FinancialEntry Entry1 { get; set; }
    public int Entry1Id { get; set; }
    public FinancialEntry Entry2 { get; set; }
    public int Entry2Id { get; set; }
    public EntryKind EntryKind { get; set; }
    public int Id { get; set; }
    public decimal SettledAmount { get; set; }
}
