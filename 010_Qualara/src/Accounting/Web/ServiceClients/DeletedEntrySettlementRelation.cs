/*
 * Record of a deleted settlement relation between the two entries Entry1Id and Entry2Id, holding
 * the settled amount, actor, description and creation info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DeletedEntrySettlementRelation Id={Id}")]
public class DeletedEntrySettlementRelation
{
    public int ActorId { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public string Description { get; set; }

    public int Entry1Id { get; set; }

    public int Entry2Id { get; set; }

    public int Id { get; set; }

    public decimal SettledAmount { get; set; }
}
