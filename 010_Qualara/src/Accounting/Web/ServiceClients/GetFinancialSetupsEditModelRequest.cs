/*
 * Request class with no properties, so every instance carries no data.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialSetupsEditModelRequest : IRequest
    {
    }
}
