/*
 * Models a cost price adjustment held back for approval. It links a source stock entry and a
 * target stock entry by both id and object, and it records approval and decline trace info, a
 * pending flag, the new cost price and a requisition.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger shows only the Id; for Id 42 it reads "BlockedCostPriceAdjustment Id=42".
/// </summary>
[DebuggerDisplay("BlockedCostPriceAdjustment Id={Id}")]
public class BlockedCostPriceAdjustment
{
    public NullableTraceInfo Approved { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public NullableTraceInfo Declined { get; set; }
    public int Id { get; set; }
    public bool IsPendingApproval { get; set; }
    public decimal NewCostPrice { get; set; }
    public BlockedCostPriceAdjustmentRequisition Requisition { get; set; }
    public StockEntry SourceEntry { get; set; }
    public int SourceEntryId { get; set; }
    public StockEntry StockEntry { get; set; }
    public int StockEntryId { get; set; }
}
