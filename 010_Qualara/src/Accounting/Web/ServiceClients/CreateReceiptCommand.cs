/*
 * Command that carries an amount, attachment, description, draft, financial account, financial
 * date and organizational unit for a new receipt, all required, and yields a
 * ReceiptCreationResult.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateReceiptCommand : ICommandWithResult<ReceiptCreationResult>
{
    public required decimal Amount { get; set; }
    public required ReceiptAttachment Attachment { get; set; }
    public required string Description { get; set; }
    public required int DraftId { get; set; }
    public required int FinancialAccountId { get; set; }
    public required DateTimeOffset FinancialDate { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
