/*
 * A cash register report holding the register, the covered dates, count and amount totals for
 * sales, discounts, returns and uncompleted sales, and line breakdowns by article, employee,
 * payment and pay-out. The constructor starts all five line lists as empty lists, so each is
 * non-null after construction unless a setter assigns null. CashRegister starts as null until
 * assigned. The totals are plain properties that do not depend on the line lists, so nothing here
 * recomputes them when lines change.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("CashRegisterReport Id={Id}")]
public class CashRegisterReport
{
    public List<ArticleCashRegisterReportLine> ArticleLines { get; set; }
    public CashRegister CashRegister { get; set; } = null!;
    public int CashRegisterId { get; set; }
    public decimal CashSalesTotalAmount { get; set; }
    public ModificationInfo? CreatedInfo { get; set; }
    public int DiscountsCount { get; set; }
    public decimal DiscountsTotalAmount { get; set; }
    public List<EmployeeArticleCashRegisterReportLine> EmployeeArticleLines { get; set; }
    public List<EmployeePaymentCashRegisterReportLine> EmployeePaymentLines { get; set; }
    public DateTimeOffset? FromDate { get; set; }
    public Guid GlobalId { get; set; }
    public int Id { get; set; }
    public string? Identifier { get; set; }
    /// <summary>
    /// Identifier is a nullable string and IdentifierNumeric is an int, and each is set on its own.
    /// </summary>
    public int IdentifierNumeric { get; set; }
    public CashRegisterReportKind Kind { get; set; }
    public int NotCompletedSalesCount { get; set; }
    public decimal NotCompletedSalesTotalAmount { get; set; }
    public List<PaymentCashRegisterReportLine> PaymentLines { get; set; }
    public List<PayOutCashRegisterReportLine> PayOutLines { get; set; }
    public int ReceiptsCount { get; set; }
    public DateTimeOffset ReportDate { get; set; }
    public int ReturnsCount { get; set; }
    public decimal ReturnsTotalAmount { get; set; }
    public ModificationInfo? UpdatedInfo { get; set; }

    public CashRegisterReport()
    {
        ArticleLines = new List<ArticleCashRegisterReportLine>();
        EmployeeArticleLines = new List<EmployeeArticleCashRegisterReportLine>();
        EmployeePaymentLines = new List<EmployeePaymentCashRegisterReportLine>();
        PaymentLines = new List<PaymentCashRegisterReportLine>();
        PayOutLines = new List<PayOutCashRegisterReportLine>();
    }
}
