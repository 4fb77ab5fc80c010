/*
 * Optional currency id and rate for one entry; either may be null.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class CurrencyEntryInfo
{
    public int? CurrencyId { get; set; }

    public decimal? CurrencyRate { get; set; }
}
