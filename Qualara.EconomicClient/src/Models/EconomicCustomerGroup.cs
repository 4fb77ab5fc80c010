/*
 * Models a customer group with its number, name and full linked account.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCustomerGroup : EconomicEntity
{
    public int CustomerGroupNumber { get; set; }
    public string? Name { get; set; }
    public EconomicAccount? Account { get; set; }
}
