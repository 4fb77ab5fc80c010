/*
 * Names one receipt to remove, and its reply type is RemoveReceiptResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveReceiptCommand : ICommandWithResult<RemoveReceiptResult>
{
    public required int ReceiptId { get; set; }
}
