using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving a paginated list of webshops.
/// </summary>
public class GetWebshopPageRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the optional list of webshop IDs to filter by.
    /// </summary>
    public Optional<IList<int>?> Ids { get; set; }


    /// <summary>
    ///     Gets and sets the optional list of webshop IDs to exclude from the results.
    /// </summary>
    public Optional<IList<int>?> IdsToExclude { get; set; }


    /// <summary>
    ///     Gets and sets the properties of the webshop, including name, type, and Shopify connection setting.
    /// </summary>
    public required WebshopProperties Properties { get; set; }
}
