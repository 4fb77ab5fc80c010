/*
 * Exchange rate of a currency, with a validity start date and an end date that may be null.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("ExchangeRate Id={Id}")]
public class ExchangeRate
{
    public Currency Currency { get; set; }
    public DateTimeOffset FromDate { get; set; }
    public int Id { get; set; }
    public decimal Rate { get; set; }
    public DateTimeOffset? ToDate { get; set; }
}
