/*
 * Synchronous contract with a single call that returns all draft types as an IList inside a
 * Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<DraftType>> GetAllDraftTypes(GetAllDraftTypesRequest request);
    }
}
