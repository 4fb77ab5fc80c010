/*
 * Identifies an employee by number and self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicEmployeeReference : EconomicEntity
{
    public int EmployeeNumber { get; set; }
}
