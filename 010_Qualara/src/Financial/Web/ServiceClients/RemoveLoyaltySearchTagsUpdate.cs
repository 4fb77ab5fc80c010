// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the listed search tags from a loyalty program; the list is required.
/// </summary>
public class RemoveLoyaltySearchTagsUpdate : IModelUpdateContract<LoyaltyProgram>
{
    public required List<int> SearchTagsIds { get; set; }
}
