/*
 * Command that deletes one accounting draft by id; `required` forces callers to set DraftId, and
 * the result is a DeleteResultCode.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountingDraftCommand: ICommandWithResult<DeleteResultCode>
{
    public required int DraftId { get; set; }
}
