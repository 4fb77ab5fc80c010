/*
 * Two nullable flags for disallowing credit or debit cards, where null differs from false.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleMobilePayRestrictions {
    public bool? CreditCardDisallowed { get; set; }
    public bool? DebitCardDisallowed { get; set; }

    public SaleMobilePayRestrictions() { }

}
