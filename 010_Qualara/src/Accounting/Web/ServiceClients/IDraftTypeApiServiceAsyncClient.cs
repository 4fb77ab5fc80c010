/*
 * Awaitable form of the draft-type lookup; because it inherits the synchronous interface,
 * implementations supply both GetAllDraftTypes variants.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftTypeApiServiceAsyncClient : IDraftTypeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<DraftType>>> GetAllDraftTypesAsync(GetAllDraftTypesRequest request);
    }
}
