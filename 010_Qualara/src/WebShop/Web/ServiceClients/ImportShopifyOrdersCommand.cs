using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a command to import Shopify orders newer than the current timestamp offset.
/// </summary>
public class ImportShopifyOrdersCommand : ICommand
{
    // No fields.
}
