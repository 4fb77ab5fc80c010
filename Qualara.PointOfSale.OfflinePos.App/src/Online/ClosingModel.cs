namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The close-drawer state: what was rung, what is counted, and the outcome.</summary>
public sealed class ClosingModel
{
    public ClosingModel(decimal openingCash, decimal salesCash, decimal payouts, ClosingCashCount cashCount,
        decimal? fixedOpeningAmount, IReadOnlyList<ClosingCashType> cashTypes, IReadOnlyList<ClosingPaymentLine> paymentLines)
    {
        OpeningCash = openingCash;
        SalesCash = salesCash;
        Payouts = payouts;
        CashCount = cashCount;
        FixedOpeningAmount = fixedOpeningAmount;
        CashTypes = cashTypes;
        PaymentLines = paymentLines.ToList();
        // Starts empty, so every cash type counts as zero until the cashier enters a number.
        Counts = new Dictionary<int, int>();
    }

    /// <summary>The cash left in from the last close.</summary>
    public decimal OpeningCash { get; set; }

    /// <summary>The cash taken in over the running day.</summary>
    public decimal SalesCash { get; }

    /// <summary>What was paid out of the drawer over the running day.</summary>
    public decimal Payouts { get; }

    public ClosingCashCount CashCount { get; }

    /// <summary>The configured opening float. <c>null</c> when none is configured; then the transfer to the bank
    /// is the cashier's number.</summary>
    public decimal? FixedOpeningAmount { get; }

    public IReadOnlyList<ClosingCashType> CashTypes { get; }

    public List<ClosingPaymentLine> PaymentLines { get; }

    /// <summary>cashType id → count, for the table modes.</summary>
    public Dictionary<int, int> Counts { get; }

    /// <summary>The single lump, for the typed modes.</summary>
    public decimal? ManualTotal { get; set; }

    public bool CanCountNotes => CashCount is ClosingCashCount.BanknotesAndCoins or ClosingCashCount.BanknotesAndCoinsOrManual;

    public bool CanTypeTotal => CashCount is ClosingCashCount.Manual or ClosingCashCount.BanknotesAndCoinsOrManual;

    /// <summary>Manual by force, or the cashier chose to type: the lump is what counts.</summary>
    public bool UsesManualTotal => CashCount == ClosingCashCount.Manual || (CanTypeTotal && ManualTotal.HasValue);

    /// <summary>
    /// Both modes round to cents; an empty typed total counts as zero, and a cash type with no
    /// entry in Counts counts as zero. Example: 3 × 0.5 + 2 × 20 = 41.50.
    /// </summary>
    public decimal CountedCash => UsesManualTotal
        ? ManualTotal ?? 0
        : Round(CashTypes.Sum(it => it.Value * Counts.GetValueOrDefault(it.Id)));

    /// <summary>What this machine says should be in the drawer: the opening cash + the day's cash.</summary>
    public decimal ExpectedCash => Round(OpeningCash + SalesCash);

    /// <summary>
    /// Positive means more in the drawer than expected, negative means short. Example: counted
    /// 1041.50, expected 1050.00 gives −8.50.
    /// </summary>
    public decimal CashDifference => Round(CountedCash - ExpectedCash);

    private decimal? _transferToBank;

    /// <summary>Automatic while the float is configured: everything over it goes to the bank. Otherwise it is
    /// the cashier's number.</summary>
    public decimal TransferToBank
    {
        // Only the amount above the float is transferred; a count at or below the float transfers
        // nothing, so the typed value is ignored while a float is configured. Example: counted
        // 1041.50, float 1000 gives 41.50.
        get => FixedOpeningAmount is { } fixedOpening
            ? (CountedCash > fixedOpening ? Round(CountedCash - fixedOpening) : 0m)
            : _transferToBank ?? 0m;
        set => _transferToBank = value;
    }

    public bool IsTransferAutomatic => FixedOpeningAmount.HasValue;

    /// <summary>
    /// With an automatic transfer this equals the float whenever the count exceeds it, otherwise
    /// the whole count.
    /// </summary>
    public decimal LeftInDrawer => Round(CountedCash - TransferToBank);

    /// <summary>How far off the count was, relative to what was counted.</summary>
    public decimal DifferencePercent => CountedCash == 0
        ? (CashDifference == 0 ? 0 : 100)
        : Math.Abs(CashDifference) * 100m / Math.Abs(CountedCash);

    /// <summary>Records a counted amount on a payment line, copying the record.</summary>
    public void SetCounted(string systemName, decimal? counted)
    {
        // An unknown system name changes nothing. Lines are records, so the entry is replaced by a
        // copy rather than mutated.
        var index = PaymentLines.FindIndex(it => it.SystemName == systemName);
        if (index >= 0)
            PaymentLines[index] = PaymentLines[index] with { Counted = counted };
    }

    /// <summary>
    /// Two decimals, halves away from zero: 2.345 becomes 2.35 and −2.345 becomes −2.35.
    /// </summary>
    private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);
}
