/*
 * Update for a product dashboard tab that has no required or key member. Every field is an
 * Optional.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeProductDashboardTabModelUpdate : IModelUpdateContract<ProductDashboardTab>
{
    public Optional<BoolFilterOptions?> AvailableOptions { get; set; }
    public Optional<int> BestSellersTopCount { get; set; }
    public Optional<string?> DisplayName { get; set; }
    public Optional<bool> IsFilterByProductCategorySupported { get; set; }
    public Optional<bool> IsSearchSupported { get; set; }
    public Optional<bool> IsVisibleOnCashRegister { get; set; }
    /// <summary>
    /// LayoutType and ProductIconSize hold non-nullable enums, unlike the nullable overrides in the
    /// folder update.
    /// </summary>
    public Optional<ProductLayoutKind> LayoutType { get; set; }
    public Optional<bool> PerformAutomaticSearch { get; set; }
    public Optional<BoolFilterOptions?> PhasedOutAvailableOptions { get; set; }
    /// <summary>
    /// This holds a List&lt;int&gt;? inside Optional, so a supplied value may be null or a whole
    /// list of category ids.
    /// </summary>
    public Optional<List<int>?> ProductCategoryIds { get; set; }
    public Optional<ProductIconSize> ProductIconSize { get; set; }
    public Optional<ProductDashboardSourceKind> SourceType { get; set; }
    public Optional<string?> SystemName { get; set; }
}
