/*
 * Identifies a departmental distribution by number and type.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicDepartmentalDistributionReference : EconomicEntity
{
    public int DepartmentalDistributionNumber { get; set; }
    public string? DistributionType { get; set; }
}
