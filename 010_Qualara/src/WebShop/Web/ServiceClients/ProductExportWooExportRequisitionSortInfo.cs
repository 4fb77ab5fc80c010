using Qualara.Core.Contract.Api;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents sorting information for product WooCommerce export requisitions.
/// </summary>
public class ProductExportWooExportRequisitionSortInfo
{
    /// <summary>
    ///     Gets and sets the property to sort by.
    /// </summary>
    public required ProductExportWooExportRequisitionSortProperty Property { get; set; }


    /// <summary>
    ///     Gets and sets the sort direction.
    /// </summary>
    public required SortDirection SortDirection { get; set; }
}
