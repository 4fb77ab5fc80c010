/*
 * Point-of-sale display preferences: nullable image ids for the spinner and several logos, plus
 * shop info text for the top and bottom, either of which may be null.
 */
using Qualara.Core.Contract.Api;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PointOfSalesPreferences
{
    public int? AppSpinnerImageId { get; set; }
    
    public int? LogoImageId { get; set; }
    
    public int? NewQuoteLogoImageId { get; set; }
    
    public int? NewSalesOrderLogoImageId { get; set; }

    public int? SalesOrderLogoImageId { get; set; }

    public string? ShopInfoBottom { get; set; }

    public string? ShopInfoTop { get; set; }
}
