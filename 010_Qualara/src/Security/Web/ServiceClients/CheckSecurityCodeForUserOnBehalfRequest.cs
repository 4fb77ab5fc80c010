/*
 * Request that pairs a security code with a user-on-behalf id. Both are required, so an object
 * initializer must set each of them.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class CheckSecurityCodeForUserOnBehalfRequest :
        IRequest
    {
        public required string SecurityCode
        {
            get;
            set;
        }

        public required int UserOnBehalfId
        {
            get;
            set;
        }
    }
}
