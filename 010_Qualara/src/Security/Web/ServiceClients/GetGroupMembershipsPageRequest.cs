/*
 * Same paging shape as GetGroupMembersPageRequest but without an organizational unit id: group id,
 * Offset and Count are required, IncludeOverallEntryCount is a nullable bool and SearchPattern is
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetGroupMembershipsPageRequest :
        IRequest,
        IGetEntryPageRequestBase
    {
        public required int Count
        {
            get;
            set;
        }

        public required int GroupId
        {
            get;
            set;
        }

        public bool? IncludeOverallEntryCount
        {
            get;
            set;
        }

        public required int Offset
        {
            get;
            set;
        }

        public Optional<string> SearchPattern
        {
            get;
            set;
        }
    }
}
