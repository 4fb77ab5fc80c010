/*
 * Asks to abort the bulk email send operation with the given id. The result is a plain result
 * code, not a wrapper object.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RequestAbortBulkSendEmailOperationCommand : ICommandWithResult<RequestAbortBulkSendEmailOperationResultCode>
    {
        public required int BulkSendEmailsOperationId { get; set; }
    }
}
