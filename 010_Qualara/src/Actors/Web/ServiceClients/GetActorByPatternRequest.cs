/*
 * Request model for an actor search by pattern: Pattern is required and every other member is
 * wrapped in Optional, so callers set only the criteria they need.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorByPatternRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required string Pattern { get; set; }
        
        /// <summary>
        /// PatternKindsToCheck is a single ActorPatternKind value, not a list.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<ActorPatternKind> PatternKindsToCheck { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ActorEnabledState>> EnabledStates { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> RequiredRoleSystemNames { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        
        /// <summary>
        /// RoleSystemNames is a separate member from RequiredRoleSystemNames above and uses a
        /// concrete List rather than an IList.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<string>> RoleSystemNames { get; set; }
    }
}
