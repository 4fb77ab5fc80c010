/*
 * Identifies a customer group by number; Create builds one from the number alone, leaving Name and
 * SelfUrl null.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCustomerGroupReference : EconomicEntity
{
    public int CustomerGroupNumber { get; set; }

    public string? Name { get; set; }

    public static EconomicCustomerGroupReference Create(int customerGroupNumber)
    {
        return new EconomicCustomerGroupReference() {CustomerGroupNumber = customerGroupNumber};
    }
}
