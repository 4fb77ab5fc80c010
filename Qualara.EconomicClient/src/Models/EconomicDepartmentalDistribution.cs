/*
 * Models a departmental distribution, tells whether its type is department, and can reduce itself
 * to a reference.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicDepartmentalDistribution : EconomicEntity
{
    public static string DistributionTypeDepartment = "department";

    public int DepartmentalDistributionNumber { get; set; }
    public string? DistributionType { get; set; }
    public string? Name { get; set; }
    public bool Barred { get; set; }

    /// <summary>
    /// Compares ignoring case, so "Department" matches; a null type gives false.
    /// </summary>
    public bool IsDepartment()
    {
        return String.Equals(DistributionType, DistributionTypeDepartment, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Copies self URL, number and type; name and barred state are dropped.
    /// </summary>
    public EconomicDepartmentalDistributionReference ToReference()
    {
        return new EconomicDepartmentalDistributionReference()
        {
            SelfUrl = SelfUrl,
            DepartmentalDistributionNumber = DepartmentalDistributionNumber,
            DistributionType = DistributionType
        };
    }
}
