/*
 * Update for a folder in a product dashboard tab. GlobalId is the one required member, and every
 * other field is an Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeProductDashboardFolderModelUpdate : IModelUpdateContract<ProductDashboardTab>
{
    /// <summary>
    /// The override fields hold nullable values inside Optional, so a supplied value may itself be
    /// null.
    /// </summary>
    public Optional<BoolFilterOptions?> AvailabilityOverride { get; set; }
    public Optional<int> BackgroundColor { get; set; }
    public Optional<string?> Caption { get; set; }
    public required Guid GlobalId { get; set; }
    public Optional<int?> ImageMediaItemId { get; set; }
    public Optional<ProductLayoutKind?> LayoutKindOverride { get; set; }
    public Optional<BoolFilterOptions?> PhasedOutAvailabilityOverride { get; set; }
    /// <summary>
    /// Products, categories and search tags each come as their own change model, wrapped in
    /// Optional, rather than as plain lists.
    /// </summary>
    public Optional<ProductDashboardFolderProductCategoriesChangeModel> ProductCategoriesChangeModel { get; set; }
    public Optional<ProductIconSize?> ProductIconSizeOverride { get; set; }
    public Optional<ProductDashboardFolderProductsChangeModel> ProductsChangeModel { get; set; }
    public Optional<ProductDashboardFolderSearchTagsChangeModel> SearchTagsChangeModel { get; set; }
    public Optional<int> TextColor { get; set; }
}
