/*
 * Groups the sale ids of one cash register by state over a date range. Every id list starts empty,
 * so callers can add ids without null checks.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterSalesSummary
{
    public CashRegister? CashRegister { get; set; }

    public IList<int> DraftSaleIds { get; set; } = new List<int>();

    /// <summary>
    /// This flag is set on its own, like PaidSalesExists. Nothing here derives it from the count of
    /// its list.
    /// </summary>
    public bool DraftSalesExists { get; set; }
    /// <summary>
    /// FromDate may be null, while ToDate is a plain value and is never null.
    /// </summary>
    public DateTimeOffset? FromDate { get; set; }
    public IList<int> PaidSaleIds { get; set; } = new List<int>();

    public bool PaidSalesExists { get; set; }

    public IList<int> ParkedSaleIds { get; set; } = new List<int>();

    public IList<int> ReservedSaleIds { get; set; } = new List<int>();

    public IList<int> SaleInCompositionIds { get; set; } = new List<int>();
    public IList<int> SaleOnLoanIds { get; set; } = new List<int>();
    public DateTimeOffset ToDate { get; set; }
}
