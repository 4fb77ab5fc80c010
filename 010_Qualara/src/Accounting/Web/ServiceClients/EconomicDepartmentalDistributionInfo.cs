/*
 * Describes an Economic departmental distribution by number and name, with its distribution type
 * as a string.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicDepartmentalDistributionInfo
{
    public int DepartmentalDistributionNumber { get; set; }
    public string DistributionType { get; set; }
    public string Name { get; set; }
}
