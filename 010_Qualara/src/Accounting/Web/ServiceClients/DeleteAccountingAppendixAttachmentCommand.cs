/*
 * Command that deletes one accounting appendix attachment, given by id, and declares a
 * DeleteResultCode as its result.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountingAppendixAttachmentCommand : ICommandWithResult<DeleteResultCode>
{
    public required int AttachmentId { get; set; }
}
