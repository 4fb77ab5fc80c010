/*
 * Pairs a command that names invoices by their string identifiers with a result. The result holds
 * a success flag and a list of error results.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class ValidateInvoicesForOutgoingPaymentCommand
    : ICommand,
      IRequest,
      IPolymorphicModel
{
    public required IReadOnlyList<string> InvoiceIdentifiers { get; set; }
}

public class ValidateInvoicesForOutgoingPaymentResult
{
    public List<GenerateOutgoingPaymentResult> ErrorResults { get; set; }

    public bool IsSuccess { get; set; }

    public ValidateInvoicesForOutgoingPaymentResult()
    {
        // The error list starts empty rather than null, so callers can add to it or loop over it
        // at once.
        ErrorResults = new();
    }
}
