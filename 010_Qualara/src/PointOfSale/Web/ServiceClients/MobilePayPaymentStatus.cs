namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// State of a MobilePay payment as MobilePay reports it.
/// </summary>
public enum MobilePayPaymentStatus
{
    Initiated = 1,
    Paired = 2,
    IssuedToUser = 3,
    Reserved = 4,
    Captured = 5,
    CancelledByUser = 6,
    CancelledByClient = 7,
    CancelledByMobilePay = 8,
    ExpiredAndCancelled = 9,
    RejectedByMobilePayDueToAgeRestrictions = 10,
}
