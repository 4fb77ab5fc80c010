/*
 * Request with no members, so its type alone selects what is asked for.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GenerateTwoFaSecretKeyRequest :
        IRequest
    {
    }
}
