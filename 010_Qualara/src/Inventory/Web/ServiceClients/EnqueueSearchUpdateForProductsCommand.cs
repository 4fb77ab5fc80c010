/*
 * Command carrying a required list of product ids; the type itself does not reject an empty list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnqueueSearchUpdateForProductsCommand: ICommand
{
    public required IList<int> ProductIds { get; set; }
}
