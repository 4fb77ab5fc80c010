/*
 * Gives result kinds for marking a sales order payment captured, numbered 1 to 10: Success, a
 * generic Failure, and eight specific cases about the order, the payment and the invoice.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MarkSalesOrderPaymentCapturedResultKind
{
    Success = 1,
    Failure = 2,
    SalesOrderNotFound = 3,
    PaymentNotExists = 4,
    PaymentAlreadyCaptured = 5,
    PaymentNotCaptured = 6,
    RegisteringInvoicePaymentFailed = 7,
    AnotherNonDiscardedInvoiceReferencePayment = 8,
    InvoiceRelateToAnotherPayment = 9,
    InvoiceNotFound = 10,
}
