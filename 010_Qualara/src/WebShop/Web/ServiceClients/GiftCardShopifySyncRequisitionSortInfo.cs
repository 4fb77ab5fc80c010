using Qualara.Core.Contract.Api;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents sorting information for Shopify synchronization requisitions.
/// </summary>
public class GiftCardShopifySyncRequisitionSortInfo
{
    /// <summary>
    ///     Gets and sets the property to sort by.
    /// </summary>
    public required GiftCardShopifySyncRequisitionSortProperty Property { get; set; }


    /// <summary>
    ///     Gets and sets the sort direction.
    /// </summary>
    public required SortDirection SortDirection { get; set; }
}
