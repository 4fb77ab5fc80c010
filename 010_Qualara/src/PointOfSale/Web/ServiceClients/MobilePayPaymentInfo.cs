/*
 * Links a payment Guid to a sale, with a flag showing whether the system knows the payment.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class MobilePayPaymentInfo
{
    public bool IsKnownBySystem { get; set; }

    public Guid PaymentId { get; set; }

    public Sale Sale { get; set; }
}
