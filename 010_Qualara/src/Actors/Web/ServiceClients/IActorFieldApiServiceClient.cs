/*
 * Synchronous contract for fetching actor fields. Results come as a ResponseList of KeyedResult
 * entries, each pairing an int key with an IDataField.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.EavFields.Requests;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorFieldApiServiceClient
	{
        [MustUseReturnValue]
        ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, Qualara.Core.Contract.Api.EavFields.Entities.IDataField>> GetFields(Qualara.Core.Contract.Api.EavFields.Requests.GetFieldsRequest request);
    }
}
