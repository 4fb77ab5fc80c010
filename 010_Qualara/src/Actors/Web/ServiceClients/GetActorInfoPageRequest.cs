/*
 * Paged request for actor info: Count and Offset are required, while ActorIds, PropertiesToLoad
 * and RoleSystemNames are each wrapped in Optional and may stay unset.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorInfoPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> ActorIds { get; set; }
        public required int Count { get; set; }
        /// <summary>
        /// Unlike the Optional members, IncludeOverallEntryCount is a nullable bool, null by
        /// default.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public Qualara.Core.Contract.Api.Optional<ActorInfoProperties> PropertiesToLoad { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<string>> RoleSystemNames { get; set; }
    }
}
