/*
 * Synchronous contract for actors metadata records. It covers create, several reads (single,
 * current, all, and by organizational units), a name uniqueness check and update, each result
 * inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsMetadataRecordApiServiceClient
{
	/// <summary>
	/// Create returns a CreateResult here, not the plain int used by the relation and layout
	/// clients.
	/// </summary>
	[MustUseReturnValue]
	Response<CreateResult> CreateActorsMetadataRecord(CreateActorsMetadataRecordCommand command);

	[MustUseReturnValue]
	Response<GetResult<ActorsMetadataRecord>> GetActorsMetadataRecord(GetActorsMetadataRecordRequest request);

	[MustUseReturnValue]
	Response<IList<ActorMetadataRecordWithOuId>> GetActorsMetadataRecordsByOrganizationalUnits(GetActorsMetadataRecordsByOrganizationalUnitsRequest request);

	[MustUseReturnValue]
	Response<IList<ActorsMetadataRecord>> GetAllActorsMetadataRecords(GetAllActorsMetadataRecordsRequest request);

	[MustUseReturnValue]
	Response<GetResult<ActorsMetadataRecord>> GetCurrentActorsMetadataRecord(GetCurrentActorsMetadataRecordRequest request);

	[MustUseReturnValue]
	Response<bool> IsActorsMetadataRecordNameUnique(IsActorsMetadataRecordNameUniqueRequest request);

	[MustUseReturnValue]
	Response<Unit> UpdateActorsMetadataRecord(UpdateActorsMetadataRecordCommand command);
}
