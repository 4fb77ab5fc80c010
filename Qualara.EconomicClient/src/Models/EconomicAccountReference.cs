/*
 * Identifies an account by number and self URL; Create builds one from a number alone, leaving
 * SelfUrl null.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicAccountReference : EconomicEntity
{
    public int AccountNumber { get; set; }

    public static EconomicAccountReference Create(int accountNumber)
    {
        return new EconomicAccountReference() {AccountNumber = accountNumber};
    }
}
