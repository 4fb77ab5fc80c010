/*
 * One row of a balance report layout, carrying display flags, a kind, account ids and references
 * to other rows of the same type. Each link, whether to the parent layout or to the from and to
 * sum rows, appears both as an object and as an id. These are separate properties, and nothing in
 * this class keeps them in agreement. BalanceReportLayout starts as null until assigned.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("BalanceReportLayoutRow Id={Id}")]
public class BalanceReportLayoutRow
{
    public BalanceReportLayout BalanceReportLayout { get; set; } = null!;
    public int BalanceReportLayoutId { get; set; }
    public string? DisplayName { get; set; }
    public int? FromAccountId { get; set; }
    public BalanceReportLayoutRow? FromSumRow { get; set; }
    public int? FromSumRowId { get; set; }
    public int Id { get; set; }
    public bool? IsBold { get; set; }
    public bool? IsHidden { get; set; }
    public bool? IsItalic { get; set; }
    public bool? IsUnderline { get; set; }
    public BalanceReportLayoutRowKind Kind { get; set; }
    public int? ShowAfterAccountId { get; set; }
    public int? ToAccountId { get; set; }
    public BalanceReportLayoutRow? ToSumRow { get; set; }
    public int? ToSumRowId { get; set; }
}
