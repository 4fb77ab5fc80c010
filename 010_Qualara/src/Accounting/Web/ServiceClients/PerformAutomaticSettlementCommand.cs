/*
 * Command to run automatic settlement in an optional mode, returning per-actor results.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformAutomaticSettlementCommand :
        ICommandWithResult<PerformAutomaticSettlementResult>,
        IRequest
    {
        /// <summary>
        /// Actors can be given as plain ids or paired with an optional organizational unit; both
        /// fields are Optional and nothing here requires either.
        /// </summary>
        public Optional<IList<ActorAndOptionalOrganizationalUnit>> ActorAndOrganizationalUnits { get; set; }
        public Optional<IList<int>> ActorIds { get; set; }
        public Optional<AutomaticSettlementMode> Mode { get; set; }
    }
}
