/*
 * Paged request listing groups for one actor within one organizational unit, with Count and Offset
 * shared with the other page requests and an optional SearchPattern.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorGroupsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public required int ActorId { get; set; }
        public required int Count { get; set; }
        /// <summary>
        /// IncludeOverallEntryCount is a plain nullable bool that defaults to null, rather than an
        /// Optional.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> SearchPattern { get; set; }
    }
}
