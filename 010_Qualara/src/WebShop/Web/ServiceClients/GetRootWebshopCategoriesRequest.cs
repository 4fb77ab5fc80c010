using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving root webshop categories (Shopify Collections or WooCommerce root categories).
/// </summary>
public class GetRootWebshopCategoriesRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the optional list of category IDs to filter by.
    /// </summary>
    public Optional<IList<int>?> Ids { get; set; }


    /// <summary>
    ///     Gets and sets the optional list of category IDs to exclude from the results.
    /// </summary>
    public Optional<IList<int>?> IdsToExclude { get; set; }


    /// <summary>
    ///     Gets and sets the webshop identifier.
    /// </summary>
    public required int WebshopId { get; set; }
}
