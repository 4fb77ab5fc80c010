/*
 * Paged request listing actors of one group in one organizational unit; Count, Offset, GroupId and
 * OrganizationalUnitId are required, and SearchPattern is optional.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsInGroupPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int GroupId { get; set; }
        /// <summary>
        /// Nullable bool that defaults to null when the caller does not set it.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> SearchPattern { get; set; }
    }
}
