/*
 * IRequest type that pairs a required EAV field id with a required field value, plus optional
 * actor ids to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsActorEavNumberSeriesFieldValueUniqueRequest: IRequest
{
    public Optional<List<int>> ActorIdsToExclude { get; set; }
    public required int EavFieldId { get; set; }
    public required string FieldValue { get; set; }
}
