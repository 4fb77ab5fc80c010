/*
 * Point-of-sale metadata holding the accounting Currency list, which starts empty rather than
 * null.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PointOfSaleMetadata
{
    public List<Currency> Currencies { get; set; }

    public PointOfSaleMetadata()
    {
        Currencies = new List<Currency>();
    }
}
