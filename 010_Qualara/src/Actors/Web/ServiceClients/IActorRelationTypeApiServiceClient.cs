/*
 * Synchronous contract for actor relation types. Create returns an int, and reads by request or
 * system name return a GetResult. The list read returns int-keyed results, the uniqueness check
 * returns a bool, and update returns Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorRelationTypeApiServiceClient
{
	[MustUseReturnValue]
	Response<int> CreateActorRelationType(CreateActorRelationTypeCommand command);

	[MustUseReturnValue]
	Response<GetResult<ActorRelationType>> GetActorRelationType(GetActorRelationTypeRequest request);

	[MustUseReturnValue]
	Response<GetResult<ActorRelationType>> GetActorRelationTypeBySystemName(GetActorRelationTypeBySystemNameRequest request);

	/// <summary>
	/// This list read uses ResponseList with int-keyed entries instead of Response.
	/// </summary>
	[MustUseReturnValue]
	ResponseList<KeyedResult<int, ActorRelationType>> GetActorRelationTypes(GetActorRelationTypesRequest request);

	[MustUseReturnValue]
	Response<bool> IsSystemNameRelationTypeUnique(IsSystemNameRelationTypeUniqueRequest request);

	[MustUseReturnValue]
	Response<Unit> UpdateActorRelationType(UpdateActorRelationTypeCommand command);
}
