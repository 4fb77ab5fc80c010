/*
 * Request type for a VAT type validity check that declares no members.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CheckVatTypesValidRequest : IRequest
    {
    }
}
