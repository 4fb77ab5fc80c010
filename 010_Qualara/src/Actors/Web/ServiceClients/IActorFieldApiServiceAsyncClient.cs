/*
 * Async field listing for actors. It extends IActorFieldApiServiceClient, takes the shared
 * GetFieldsRequest, and returns the same keyed ResponseList inside a Task.
 */
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.EavFields.Requests;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorFieldApiServiceAsyncClient : IActorFieldApiServiceClient
	{
        [MustUseReturnValue]
        Task<ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>> GetFieldsAsync(Qualara.Core.Contract.Api.EavFields.Requests.GetFieldsRequest request);
    }
}
