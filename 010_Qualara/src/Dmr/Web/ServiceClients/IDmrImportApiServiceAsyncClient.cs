/*
 * Task-returning counterparts of the synchronous import client operations. Because this interface
 * extends the synchronous one, every implementation must supply both forms of enqueueing an import
 * and of reading a requisition page.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Dmr.Web.ServiceClients
{
    public interface IDmrImportApiServiceAsyncClient : IDmrImportApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<bool>> EnqueueDmrImportAsync(EnqueueDmrImportCommand command);

        [MustUseReturnValue]
        Task<Response<DmrImportOperationPageResult>> GetDmrImportRequisitionsAsync(
            GetDmrImportRequisitionsRequest request);        
    }
}
