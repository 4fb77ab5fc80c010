/*
 * A report line that counts sales and sums an amount for one article, linked back to its report,
 * plus the category fields describing that article.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("ArticleCashRegisterReportLine Id={Id}")]
public class ArticleCashRegisterReportLine
{
    /// <summary>
    /// Article and Report start as null despite their non-nullable types, until something assigns
    /// them.
    /// </summary>
    public CashRegisterReportArticle Article { get; set; } = null!;
    public int Id { get; set; }
    public CashRegisterReport Report { get; set; } = null!;
    public int SalesCount { get; set; }
    public decimal TotalAmount { get; set; }
}

public class CashRegisterReportArticle
{
    public string? CategoryDisplayName { get; set; }
    public int? CategoryId { get; set; }
    public string? CategoryIdentifier { get; set; }
}
