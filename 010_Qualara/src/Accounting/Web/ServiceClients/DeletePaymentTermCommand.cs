/*
 * Command that deletes one payment term by id and declares a DeleteResultCode as its result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeletePaymentTermCommand : ICommandWithResult<DeleteResultCode>
{
    public required int PaymentTermId { get; set; }
}
