namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// How long after the reservation a MobilePay payment is planned to be captured.
/// </summary>
public enum MobilePayPlannedCaptureDelay
{
    None = 1,
    LessThan24Hours = 2,
    LessThan14Days = 3,
}
