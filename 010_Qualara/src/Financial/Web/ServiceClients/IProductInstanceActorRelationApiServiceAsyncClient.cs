/*
 * Declares the awaitable form of the product instance actor relation lookup. It extends the
 * blocking interface, so implementers provide both versions of the single call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IProductInstanceActorRelationApiServiceAsyncClient : IProductInstanceActorRelationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceActorRelation>>> GetProductInstanceActorRelationsAsync(GetProductInstanceActorRelationsRequest request);
    }
}
