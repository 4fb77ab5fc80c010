/*
 * Links a dispatch to one accounting draft flow and tracks the state and timestamps of that link;
 * DraftFlowId and State must be set in every object initializer.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DispatchAccountingFlowRelation Id={Id}")]
public class DispatchAccountingFlowRelation
{
    public DateTimeOffset CreatedAt { get; set; }
    public Dispatch Dispatch { get; set; }
    public int DispatchId { get; set; }
    public required int DraftFlowId { get; set; }
    public int Id { get; set; }
    public required AccountingDraftFlowRelationState State { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}
