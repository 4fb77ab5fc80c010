/*
 * Holds boolean flags for the usage cases of a standard VAT type: Danish trade and foreign trade,
 * each with a mixed-activities variant, and a special code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class StandardVatTypeUsageDetails
{
    public bool DenmarkTrade { get; set; }
    public bool DenmarkTradeAndMixedActivities { get; set; }
    public bool ForeignCountriesTrade { get; set; }
    public bool ForeignCountriesTradeAndMixedActivities { get; set; }
    public bool SpecialCode { get; set; }
}
