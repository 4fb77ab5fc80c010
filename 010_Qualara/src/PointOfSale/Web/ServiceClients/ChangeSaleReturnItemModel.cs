/*
 * Change set for one sale return item, keyed by a plain SaleReturnItemId, with its claim data as a
 * nested Optional model.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleReturnItemModel
{
    public Optional<decimal> Amount { get; set; }
    public Optional<ChangeSaleReturnItemClaimDataModel> ClaimDataModel { get; set; }
    public Optional<decimal?> CostPrice { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<SaleGroupingSourceChangeSet> GroupingSources { get; set; }
    public Optional<decimal> Price { get; set; }
    /// <summary>
    /// This is an int, while ChangeSaleItemModel uses a decimal, so return quantities are whole
    /// numbers only.
    /// </summary>
    public Optional<int> Quantity { get; set; }
    public int SaleReturnItemId { get; set; }
    public Optional<SaleSupplementChangeSet> SupplementsChangeSet { get; set; }
}
