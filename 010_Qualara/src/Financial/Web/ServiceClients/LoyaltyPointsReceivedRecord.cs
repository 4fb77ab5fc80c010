/*
 * Details of points received: the change record plus source kind and entity, product, quantity,
 * money amount and source item reference.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(LoyaltyPointsReceivedRecord)} Id={{{nameof(Id)}}}")]
public class LoyaltyPointsReceivedRecord
{
    public LoyaltyPointsChangeRecord ChangeRecord { get; set; }
    public int Id { get; set; }
    public decimal MoneyAmount { get; set; }
    public int PointsSourceEntityId { get; set; }
    public LoyaltyPointsSourceKind PointsSourceKind { get; set; }
    public int ProductId { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// Here the reference is a plain LoyaltyPointsSourceItemReference, whereas LoyaltyInventoryData
    /// wraps a model type in Optional.
    /// </summary>
    public LoyaltyPointsSourceItemReference SourceItemReference { get; set; }
}
