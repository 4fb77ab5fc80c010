/*
 * Describes a MobilePay store: brand name, merchant brand id, VAT number, street, zip code and
 * city, a Guid store id and an optional organizational unit id.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("MobilePayStore Id={Id}")]
public class MobilePayStore
{
    public string BrandName { get; set; }

    public int Id { get; set; }

    public string MerchantBrandId { get; set; }

    public string MerchantVatNumber { get; set; }

    public int? OrganizationalUnitId { get; set; }

    public string StoreCity { get; set; }

    public Guid StoreId { get; set; }

    public string StoreStreet { get; set; }

    public string StoreZipCode { get; set; }
}
