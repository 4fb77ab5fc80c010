/*
 * Request to delete a financial attachment type by id, returning a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteFinancialAttachmentTypeCommand : ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        public required int FinancialAttachmentTypeId { get; set; }
    }
}
