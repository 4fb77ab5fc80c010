/*
 * Declares a blocking client with one call that returns product instance actor relations for a
 * request as an IList inside a Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IProductInstanceActorRelationApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<ProductInstanceActorRelation>> GetProductInstanceActorRelations(GetProductInstanceActorRelationsRequest request);
    }
}
