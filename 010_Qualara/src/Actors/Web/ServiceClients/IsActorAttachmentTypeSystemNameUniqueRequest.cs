/*
 * IIsStringUniqueRequest type with a required pattern and an optional list of ids to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsActorAttachmentTypeSystemNameUniqueRequest : IIsStringUniqueRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required string Pattern { get; set; }
}
