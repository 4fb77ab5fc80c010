/*
 * Paged request for a group within an organizational unit. Offset and Count are required and
 * position the page, and an Optional search pattern narrows the entries.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class GetGroupMembersPageRequest :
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

        /// <summary>
        /// A plain bool? rather than Optional like SearchPattern, so leaving it unset gives null.
        /// </summary>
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

        public required int OrganizationalUnitId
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
