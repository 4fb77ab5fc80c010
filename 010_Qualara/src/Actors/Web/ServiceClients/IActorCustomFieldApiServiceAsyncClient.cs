/*
 * Async client contract for actor custom fields, layered on IActorCustomFieldApiServiceClient so
 * any implementation supplies both forms. Each member takes the same argument type as its
 * synchronous twin and wraps that twin's Response type in a Task. Together they cover create,
 * remove, update, listing fields, usage lookup and listing field types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.EavFields.Entities;

	public interface IActorCustomFieldApiServiceAsyncClient : IActorCustomFieldApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<int>> CreateActorCustomFieldAsync(CreateActorCustomFieldCommand command);


        /// <summary>
        /// The removal outcome is a DeleteResultCode inside a CommandResult, which in turn sits
        /// inside the Response, so reading it means unwrapping both layers.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<DeleteResultCode>>> RemoveActorEavFieldAsync(RemoveActorEavFieldCommand command);


        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorCustomFieldAsync(UpdateActorCustomFieldCommand command);


        [MustUseReturnValue]
        Task<Response<IList<IDataField>>> GetActorCustomFieldsAsync(GetActorCustomFieldsRequest request);


        [MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<ActorsEavFieldUsageKind>>>> GetActorEavFieldUsageAsync(GetActorEavFieldUsageRequest request);

        [MustUseReturnValue]
        Task<Response<IList<FieldTypeDescriptor>>> GetActorCustomFieldTypesAsync(GetActorCustomFieldTypesRequest request);
    }
}
