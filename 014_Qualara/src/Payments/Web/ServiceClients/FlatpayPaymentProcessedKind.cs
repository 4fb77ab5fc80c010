/*
 * Processed payment outcomes: approved, cancelled, declined or aborted, numbered 1 to 4.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum FlatpayPaymentProcessedKind
{
    Approved = 1,
    Cancelled = 2,
    Declined = 3,
    Aborted = 4,
}
