/*
 * Command with no parameters that triggers moving EU VAT from the creditor account to categories;
 * it returns Unit and is also an IRequest.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class MoveEuVatFromCreditorAccountToCategoriesCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>,
        IRequest
    {
    }
}
