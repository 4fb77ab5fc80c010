/*
 * Gives the outcomes of regenerating an outgoing payment batch. Values 2 to 7 cover a missing
 * batch or setup, zero or negative output lines, missing requisites, and too many invoices.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RegenerateOutgoingPaymentBatchResultKind
{
    Success = 1,
    BatchNotFound = 2,
    ZeroOrNegativeLinesInOutput = 3,
    BankAccountSetupNotFound = 4,
    BankAccountSetupNotApplicable = 5,
    BankFormatRequisitesMissing = 6,
    TooManyInvoices = 7,
}
