// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the listed actor groups from a loyalty program; the list is required.
/// </summary>
public class RemoveLoyaltyActorGroupsUpdate : IModelUpdateContract<LoyaltyProgram>
{
    public required List<int> ActorGroupsIds { get; set; }
}
