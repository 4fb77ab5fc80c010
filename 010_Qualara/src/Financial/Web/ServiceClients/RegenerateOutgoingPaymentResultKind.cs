/*
 * Gives the outcomes of regenerating a single outgoing payment, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RegenerateOutgoingPaymentResultKind
{
    Success = 1,
    PaymentNotFound = 2,
    TooManyInvoices = 3,
    ZeroLinesInOutput = 4,
    ExportModeIsNotFile = 5,
}
