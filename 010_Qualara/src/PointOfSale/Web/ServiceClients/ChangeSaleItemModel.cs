/*
 * Change set for one sale item. SaleItemId is a plain int that defaults to 0 if unset, and every
 * other member is an Optional, some holding nested change sets.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeSaleItemModel
{
    public Optional<decimal> Amount { get; set; }
    public Optional<SaleItemCalculatedDiscountsChangeSet> CalculatedDiscounts { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<SaleItemExchangeLabelChangeSet> ExchangeLabelChangeSet { get; set; }
    public Optional<SaleGroupingSourceChangeSet> GroupingSources { get; set; }
    public Optional<bool> IsLimitExceeded { get; set; }
    /// <summary>
    /// Price, Quantity and Amount are separate Optional decimals; nothing here computes one from
    /// the others.
    /// </summary>
    public Optional<decimal> Price { get; set; }
    public Optional<decimal> Quantity { get; set; }
    public int SaleItemId { get; set; }
    public Optional<SaleSupplementChangeSet> SupplementsChangeSet { get; set; }
}
