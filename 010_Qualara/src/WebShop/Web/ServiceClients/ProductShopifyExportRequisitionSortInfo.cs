using Qualara.Core.Contract.Api;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents sorting information for product Shopify export requisitions.
/// </summary>
public class ProductShopifyExportRequisitionSortInfo
{
    /// <summary>
    ///     Gets and sets the property to sort by.
    /// </summary>
    public required ProductShopifyExportRequisitionSortProperty Property { get; set; }


    /// <summary>
    ///     Gets and sets the sort direction.
    /// </summary>
    public required SortDirection SortDirection { get; set; }
}
