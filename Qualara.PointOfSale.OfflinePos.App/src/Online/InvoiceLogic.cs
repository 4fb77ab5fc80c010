/*
 * Declares immutable records for invoice data: the invoice detail with its lines, header and
 * customer-paid totals, the credit-note options, and a currency entry.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InvoiceDetail(
    IReadOnlyList<InvoiceLine> Lines,
    string? Currency,
    decimal? Rate)
{
    /// <summary>
    /// Re-enumerates Lines on every access. An empty list gives false.
    /// </summary>
    public bool AnyNotPaidByCustomer => Lines.Any(it => !it.IsPaidByCustomer);
    /// <summary>
    /// Sums Amount over customer-paid lines only. For example, lines of 100 (paid) and 40 (not
    /// paid) give 100, and an empty list gives 0.
    /// </summary>
    public decimal PaidByCustomer => Lines.Where(it => it.IsPaidByCustomer).Sum(it => it.Amount);
    public decimal PaidByCustomerExVat => Lines.Where(it => it.IsPaidByCustomer).Sum(it => it.AmountWithoutVat);

    public bool HasUncollectedPayment { get; init; }
    public bool CanSendEan { get; init; }
    public bool EanSent { get; init; }
    public EanRequisites? Ean { get; init; }
    /// <summary>
    /// Defaults to a header whose six positional values are all null, so Header is never null
    /// unless it is set to null explicitly.
    /// </summary>
    public InvoiceHeader Header { get; init; } = new(null, null, null, null, null, null);
    public bool CanMoveToDraft { get; init; }
}

public sealed record CreditNoteOptions(bool AskAppendix, bool UseOriginalAppendix, bool UseOriginalDate);

public sealed record InvoiceCurrency(int Id, string IsoCode, string Name, bool IsDefault);
