/*
 * Query with one required QueryGroupBy and six Optional filters: group ids, ids, ids to exclude,
 * names, organizational unit ids and a TrusteeKind. Each filter can be set or left out
 * independently of the others.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetGroupMembershipsRequest :
        IRequest
    {
        public Optional<IList<int>> GroupIds
        {
            get;
            set;
        }

        public Optional<IList<int>> Ids
        {
            get;
            set;
        }

        public Optional<IList<int>> IdsToExclude
        {
            get;
            set;
        }

        public Optional<IList<string>> Names
        {
            get;
            set;
        }

        public Optional<IList<int>> OrganizationalUnitIds
        {
            get;
            set;
        }

        public required QueryGroupBy QueryBy
        {
            get;
            set;
        }

        public Optional<TrusteeKind> TrusteeKind
        {
            get;
            set;
        }
    }
}
