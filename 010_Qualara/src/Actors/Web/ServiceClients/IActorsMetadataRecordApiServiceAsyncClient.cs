/*
 * Async counterpart of the actors metadata record client, inheriting every synchronous method so
 * that both forms exist on one implementation. Create returns a CreateResult. Single reads return
 * a GetResult, list reads return IList, the name check returns a bool, and update returns Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsMetadataRecordApiServiceAsyncClient : IActorsMetadataRecordApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<CreateResult>> CreateActorsMetadataRecordAsync(CreateActorsMetadataRecordCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<ActorsMetadataRecord>>> GetActorsMetadataRecordAsync(GetActorsMetadataRecordRequest request);

	/// <summary>
	/// Returns ActorMetadataRecordWithOuId items instead of the ActorsMetadataRecord type that the
	/// other reads use.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<IList<ActorMetadataRecordWithOuId>>> GetActorsMetadataRecordsByOrganizationalUnitsAsync(GetActorsMetadataRecordsByOrganizationalUnitsRequest request);

	[MustUseReturnValue]
	Task<Response<IList<ActorsMetadataRecord>>> GetAllActorsMetadataRecordsAsync(GetAllActorsMetadataRecordsRequest request);

	/// <summary>
	/// Takes its own request type but returns the same GetResult shape as
	/// GetActorsMetadataRecordAsync.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<GetResult<ActorsMetadataRecord>>> GetCurrentActorsMetadataRecordAsync(GetCurrentActorsMetadataRecordRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> IsActorsMetadataRecordNameUniqueAsync(IsActorsMetadataRecordNameUniqueRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateActorsMetadataRecordAsync(UpdateActorsMetadataRecordCommand command);
}
