/*
 * Identifies a currency by code; CreateDanishKrone gives one with code DKK and no self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCurrencyReference : EconomicEntity
{
    public string? Code { get; set; }

    public static EconomicCurrencyReference CreateDanishKrone()
    {
        return new EconomicCurrencyReference()
        {
            Code = "DKK"
        };
    }
}
