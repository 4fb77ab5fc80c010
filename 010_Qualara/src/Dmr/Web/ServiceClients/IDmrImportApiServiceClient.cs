/*
 * Synchronous client contract for enqueueing an import command and fetching a page of import
 * operations. Each result is wrapped in Response and marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Dmr.Web.ServiceClients
{
    public interface IDmrImportApiServiceClient
    {
        [MustUseReturnValue]
        Response<bool> EnqueueDmrImport(EnqueueDmrImportCommand command);

        [MustUseReturnValue]
        Response<DmrImportOperationPageResult> GetDmrImportRequisitions(
            GetDmrImportRequisitionsRequest request);        
    }
}
