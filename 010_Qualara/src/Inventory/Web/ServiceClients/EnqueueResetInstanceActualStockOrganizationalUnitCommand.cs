/*
 * Command whose only payload is a required product instance id, set through an object initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnqueueResetInstanceActualStockOrganizationalUnitCommand: ICommand
{
    public required int ProductInstanceId { get; set; }
}
