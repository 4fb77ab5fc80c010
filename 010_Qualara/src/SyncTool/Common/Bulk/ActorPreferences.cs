/*
 * Defines the preference columns that bulk actor editing can read and write: one list for
 * customers and one for suppliers, picked by role. Each entry pairs a key and a kind with a
 * reader, a writer and, for choices, a source of options. A reader takes a category override
 * record and returns an inherit flag plus the value as text. A writer parses that text back and
 * sets one Optional override field on the matching update command. Readers fall back to inherit on
 * a record of the wrong type, while writers throw on a command of the wrong type.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;


namespace Qualara.SyncTool.Common.Bulk;

// Canonical actor preference definitions.


public static class ActorPreferences
{
    /// <summary>
    /// Any role other than Customer gets the supplier list, so a new role value would silently
    /// receive supplier preferences.
    /// </summary>
    public static IReadOnlyList<ActorPreference> For(ActorRole role) => role == ActorRole.Customer ? Customer : Supplier;

    /// <summary>
    /// There are fifteen customer entries: four built by hand and eleven yes/no flags from
    /// DebtorYesNo. Choice entries take their options from collections on the first lambda argument
    /// and ignore the text lookup. Ids round-trip as text: PaymentTermId 7 reads as "7", and
    /// writing "7" sets PaymentTermId 7. Writing text that is not a number, such as "x", sets the
    /// id to null. CreditLimit has no option source; bad decimal text is written as a null limit
    /// instead of raising.
    /// </summary>
    private static readonly IReadOnlyList<ActorPreference> Customer = new List<ActorPreference>
    {
        new("PaymentTerm", ActorPreferenceKind.Choice,
            it => Debtor(it, i => (i.InheritPaymentTermFromCategory, i.PaymentTermId?.ToString())),
            (c, inherit, value) => DebtorCommand(c).PaymentTerm = Optional.New(new PaymentTermOverrideMode { InheritPaymentTermFromCategory = inherit, PaymentTermId = Id(value) }),
            (n, text) => n.PaymentTerms),
        new("Currency", ActorPreferenceKind.Choice,
            it => Debtor(it, i => (i.InheritCurrencyFromCategory, i.CurrencyId?.ToString())),
            (c, inherit, value) => DebtorCommand(c).Currency = Optional.New(new CurrencyOverrideMode { InheritFromCategory = inherit, CurrencyId = Id(value) }),
            (n, text) => n.Currencies),
        new("CreditLimit", ActorPreferenceKind.Decimal,
            it => Debtor(it, i => (i.InheritCreditLimit, i.CreditLimit is { } limit ? ActorBulkCatalog.DecimalText(limit) : null)),
            (c, inherit, value) => DebtorCommand(c).CreditLimit = Optional.New(new CreditLimitOverrideMode { InheritFromCategory = inherit, CreditLimit = Decimal(value) })),
        new("DefaultSalesPriceType", ActorPreferenceKind.Choice,
            it => Debtor(it, i => (i.InheritDefaultSalesPriceTypeIdFromCategory, i.DefaultSalesPriceTypeId?.ToString())),
            (c, inherit, value) => DebtorCommand(c).DefaultSalesPriceType = Optional.New(new DefaultSalesPriceTypeIdOverrideMode { InheritFromCategory = inherit, DefaultSalesPriceTypeId = Id(value) }),
            (n, text) => n.SalesPriceTypes),
        DebtorYesNo("SupportEan", x => x.SupportEan, (c, m) => c.SupportEan = m),
        DebtorYesNo("SupportEmail", x => x.SupportEmail, (c, m) => c.SupportEmail = m),
        DebtorYesNo("SupportInvoiceByEmail", x => x.SupportInvoiceByEmail, (c, m) => c.SupportInvoiceByEmail = m),
        DebtorYesNo("SupportPrint", x => x.SupportPrint, (c, m) => c.SupportPrint = m),
        DebtorYesNo("SupportPrintInvoice", x => x.SupportPrintInvoice, (c, m) => c.SupportPrintInvoice = m),
        DebtorYesNo("SuppressReminders", x => x.SuppressReminders, (c, m) => c.SuppressReminders = m),
        DebtorYesNo("UseCostPrices", x => x.UseCostPrices, (c, m) => c.UseCostPrices = m),
        DebtorYesNo("ShouldForceBulkInvoicing", x => x.ShouldForceBulkInvoicing, (c, m) => c.ShouldForceBulkInvoicing = m),
        DebtorYesNo("IsCustomerReferenceRequired", x => x.IsCustomerReferenceRequired, (c, m) => c.IsCustomerReferenceRequired = m),
        DebtorYesNo("IsContactPersonRequired", x => x.IsContactPersonRequired, (c, m) => c.IsContactPersonRequired = m),
        DebtorYesNo("IsRequestorRequired", x => x.IsRequestorRequired, (c, m) => c.IsRequestorRequired = m),
    };

    /// <summary>
    /// There are five supplier entries, all read from CreditorCategoryOverride and written to the
    /// creditor command. BankPaymentKind is stored as the enum's integer in text, so a kind whose
    /// value is 2 reads as "2". Its options are every enum member except the one equal to zero,
    /// each labelled through the text lookup with the key BulkBankPaymentKind_ plus the member
    /// name. DefaultDraftEntryDescription writes a null value as an empty string.
    /// </summary>
    private static readonly IReadOnlyList<ActorPreference> Supplier = new List<ActorPreference>
    {
        new("PaymentTerm", ActorPreferenceKind.Choice,
            it => Creditor(it, i => (i.InheritPaymentTermFromCategory, i.PaymentTermId?.ToString())),
            (c, inherit, value) => CreditorCommand(c).PaymentTerm = Optional.New(new PaymentTermOverrideMode { InheritPaymentTermFromCategory = inherit, PaymentTermId = Id(value) }),
            (n, text) => n.PaymentTerms),
        new("Currency", ActorPreferenceKind.Choice,
            it => Creditor(it, i => (i.InheritCurrencyFromCategory, i.CurrencyId?.ToString())),
            (c, inherit, value) => CreditorCommand(c).Currency = Optional.New(new CurrencyOverrideMode { InheritFromCategory = inherit, CurrencyId = Id(value) }),
            (n, text) => n.Currencies),
        new("DefaultVatType", ActorPreferenceKind.Choice,
            it => Creditor(it, i => (i.InheritDefaultVatTypeFromCategory, i.DefaultVatTypeId?.ToString())),
            (c, inherit, value) => CreditorCommand(c).DefaultVatType = Optional.New(new DefaultVatTypeOverrideMode { InheritFromCategory = inherit, DefaultVatTypeId = Id(value) }),
            (n, text) => n.VatTypes),
        new("BankPaymentKind", ActorPreferenceKind.Choice,
            it => Creditor(it, i => (i.InheritBankPaymentKindFromCategory, i.BankPaymentKind is { } kind ? ((int)kind).ToString() : null)),
            (c, inherit, value) => CreditorCommand(c).BankPaymentKind = Optional.New(new BankPaymentKindOverrideMode { InheritFromCategory = inherit, BankPaymentKind = Id(value) is { } id ? (BankPaymentKind?)id : null }),
            (_, text) => Enum.GetValues<BankPaymentKind>()
                .Where(kind => kind != 0)
                .Select(kind => new BulkChoice((int)kind, kind.ToString(), text($"BulkBankPaymentKind_{kind}")))
                .ToList()),
        new("DefaultDraftEntryDescription", ActorPreferenceKind.Text,
            it => Creditor(it, i => (i.InheritDefaultDraftEntryDescriptionFromCategory, i.DefaultDraftEntryDescription)),
            (c, inherit, value) => CreditorCommand(c).DefaultDraftEntryDescription = Optional.New(new DescriptionOverride { InheritFromCategory = inherit, Description = value ?? string.Empty })),
    };

    /// <summary>
    /// Builds a customer flag entry from one read and one write delegate. On read, Yes maps to
    /// (false, "yes") and No maps to (false, "no"); every other mode reads as inherit with no
    /// value. On write, inherit wins over the value. Otherwise the comparison with "yes" is exact,
    /// so null, "no" or "YES" all write No.
    /// </summary>
    private static ActorPreference DebtorYesNo(string key, Func<DebtorCategoryOverride, OverrideMode> read,
        Action<UpdateActorsDebtorCategoryCommand, Optional<OverrideMode>> write) =>
        new(key, ActorPreferenceKind.YesNo,
            record => Debtor(record, it => read(it) switch { OverrideMode.Yes => (false, "yes"),
                                                             OverrideMode.No => (false, "no"),
                                                             _ => (true, (string?)null) }),
            (c, inherit, value) => write(DebtorCommand(c), Optional.New(inherit ? OverrideMode.Inherit
                                                                      : value == "yes" ? OverrideMode.Yes : OverrideMode.No)));

    /// <summary>
    /// A null record, or one of another type, reads as inherit with no value, so mismatched rows
    /// show as inherited instead of failing.
    /// </summary>
    private static (bool Inherit, string? Value) Debtor(object? record, Func<DebtorCategoryOverride, (bool Inherit, string? Value)> read)
        => record is DebtorCategoryOverride it ? read(it) : (true, null);

    /// <summary>
    /// This is the creditor counterpart of Debtor, with the same inherit fallback for records that
    /// do not match.
    /// </summary>
    private static (bool Inherit, string? Value) Creditor(object? record, Func<CreditorCategoryOverride, (bool Inherit, string? Value)> read)
        => record is CreditorCategoryOverride it ? read(it) : (true, null);

    /// <summary>
    /// Unlike the readers, writers refuse a wrong command type and throw, so a customer preference
    /// cannot be applied to the creditor command.
    /// </summary>
    private static UpdateActorsDebtorCategoryCommand DebtorCommand(object command)
        => command as UpdateActorsDebtorCategoryCommand ?? throw new InvalidOperationException("A customer preference needs the debtor command.");

    /// <summary>
    /// This throws when a supplier preference is written to anything other than the creditor
    /// command.
    /// </summary>
    private static UpdateActorsCreditorCategoryCommand CreditorCommand(object command)
        => command as UpdateActorsCreditorCategoryCommand ?? throw new InvalidOperationException("A supplier preference needs the creditor command.");

    // A value that is not a number resolves to null.
    private static int? Id(string? value) => int.TryParse(value, out var parsed) ? parsed : (int?)null;
    // Null on a bad value, never an exception from inside a per-row loop.
    private static decimal? Decimal(string? value) => value is not null && ActorBulkCatalog.TryDecimal(value, out var parsed) ? parsed : (decimal?)null;
}
