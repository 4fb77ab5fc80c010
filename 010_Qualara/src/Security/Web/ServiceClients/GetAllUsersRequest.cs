/*
 * Request with two Optional flags, IncludeDeleted and IncludeDisabled, each of which can be left
 * unset. No other filter is given.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetAllUsersRequest :
        IRequest
    {
        public Optional<bool> IncludeDeleted
        {
            get;
            set;
        }

        public Optional<bool> IncludeDisabled
        {
            get;
            set;
        }
    }
}
