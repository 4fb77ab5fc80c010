/*
 * Moves the unbooked lines of one voucher into another voucher of the same financial draft in
 * Sapera, asking for confirmation first and recording a note afterwards. MoveFinancialDraftEntries
 * loads both vouchers in one page, checks them, works out the balance the target voucher will
 * have, then updates each source line's voucher number. StockDatesText writes a Danish stock-date
 * summary with cost totals per year, and PlanCutoff reads the cutoff date from the working
 * directory's manifest brief.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Ai.SourceDb;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
  private static string StockDatesText(IReadOnlyCollection<StockDraftEntry> entries)
  {
    var danish = CultureInfo.GetCultureInfo("da-DK");
    // Entries must be non-empty, since dates[0] is read. Times are dropped, so two entries on the
    // same day count as one date.
    var dates = entries.Select(it => it.StockDate.Date).Distinct().OrderBy(it => it).ToList();
    if (dates.Count == 1)
      return $"lagerdato {dates[0]:dd-MM-yyyy}";
    // Example: entries dated 31-12-2023 and 02-01-2024 give "lagerdato 31-12-2023 til 02-01-2024
    // (2 datoer)".
    string range = $"lagerdato {dates[0]:dd-MM-yyyy} til {dates[dates.Count - 1]:dd-MM-yyyy} ({dates.Count:N0} datoer)";
    var perYear = entries
      .GroupBy(it => it.StockDate.Year)
      .OrderBy(it => it.Key)
      .Select(it => $"{it.Key}: {it.Sum(entry => entry.Count * entry.CostPrice).ToString("N0", danish)} kr.")
      .ToList();
    // Per-year cost totals (count times cost price, formatted in Danish) are added only when the
    // dates span more than one year.
    if (perYear.Count != 1)
      return range + ", pr. år " + string.Join(", ", perYear);
    return range;
  }

  /// <summary>
  /// The cutoff date recorded in the working directory's manifest brief, or null when there is none or it cannot be parsed.
  /// </summary>
  private DateTime? PlanCutoff()
  {
    var cutoff = _workingDirectory is null
      ? null
      : ExtractManifest.TryRead(_workingDirectory)?.Brief.CutoffDate;
    // The date is parsed with the invariant culture and the time of day is discarded.
    if (string.IsNullOrEmpty(cutoff) || !DateTime.TryParse(cutoff, CultureInfo.InvariantCulture, DateTimeStyles.None, out var got))
      return null;
    return got.Date;
  }

  public ConversionSetupResult MoveFinancialDraftEntries(string draftIdentifier, int fromAppendixNo, int toAppendixNo, string reason)
  {
    if (fromAppendixNo == toAppendixNo)
      throw new ArgumentException("fromAppendixNo and toAppendixNo are the same voucher.");
    using var scope = TokenContext.BeginScope(SessionToken());
    var batch = _modelController.Resolve<IDraftApiServiceClient>().GetAllDrafts(new GetAllDraftsRequest())
      .UnwrapValue()
      .FirstOrDefault(d => d.Identifier == draftIdentifier)
      ?? throw new ArgumentException($"No financial draft '{draftIdentifier}'.");
    var entryApi = _modelController.Resolve<IDraftEntryApiServiceClient>();
    // A single request fetches the unbooked lines of both vouchers, with appendix and accounts
    // loaded, capped at 51 entries.
    var page = entryApi.GetDraftEntriesPage(new GetDraftEntriesPageRequest
    {
      DraftId = Optional.New(batch.Id),
      IsBookedOptions = Optional.New(BoolFilterOptions.No),
      PropertiesToLoad = Optional.New(DraftEntryPropertiesToLoad.Appendix | DraftEntryPropertiesToLoad.Accounts),
      AppendixNumbers = Optional.New<IList<int>>(new List<int> { fromAppendixNo, toAppendixNo }),
      Offset = 0,
      Count = 51,
    }).UnwrapValue().Entries;
    var source = page.Where(it => it.Appendix.AppendixNo == fromAppendixNo).ToList();
    var target = page.Where(it => it.Appendix.AppendixNo == toAppendixNo).ToList();
    if (source.Count == 0)
      return new ConversionSetupResult(
        false,
        $"Voucher {fromAppendixNo} has no unbooked lines in '{batch.DisplayName}'.");
    if (target.Count == 0)
      return new ConversionSetupResult(
        false,
        $"Voucher {toAppendixNo} has no unbooked lines in '{batch.DisplayName}': move lines only into a voucher of the same draft.");
    // This size check runs only after both vouchers are known to have lines.
    if (page.Count > MaxEntriesToMove)
      return new ConversionSetupResult(
        false,
        "The two vouchers have more than 50 lines: this is for a few lines, fix a larger split in the plan.");
    // A line with a contra account balances itself, so only lines without one add to the net.
    // Summing both vouchers gives the target's total after the move: source 100 plus target -100
    // nets 0.
    decimal Unbalanced(DraftEntry entry) => entry.ContraAccount is null ? entry.Amount : 0m;
    decimal net = page.Sum(Unbalanced);
    string NetText() => net == 0m
      ? "Bilaget går derefter i nul."
      : $"Bilaget går derefter IKKE i nul ({net:N2}).";
    string Line(DraftEntry entry) => $"{entry.Account?.Number} {entry.Account?.DisplayName} {entry.Amount:N2}";
    if (!Confirmed($"Flyt {source.Count} ikke-bogførte linjer fra bilag {fromAppendixNo} til bilag {toAppendixNo} i kladden \"{batch.DisplayName}\" (" +
        string.Join("; ", source.Select(Line)) + $")? {NetText()} {reason}"))
      return new ConversionSetupResult(false, "Not confirmed: nothing moved.");
    // The change is signalled before any update, so it also covers a move that stops partway.
    ImportVerificationCache.SaperaChanged(CurrentTenant());
    int moved = 0;
    foreach (var entry in source)
    {
      var response = entryApi.UpdateDraftEntry(new UpdateDraftEntryCommand
      {
        EntityId = entry.Id,
        AppendixNo = Optional.New(toAppendixNo),
      });
      // The loop stops at the first refused line. Lines already moved stay moved, and the message
      // reports how many there were.
      if (response.IsFailed || response.UnwrapValue().ResultCode != EntryOperationResultCode.Success)
      {
        string text = response.IsFailed
          ? response.ErrorOrValue.Error?.Message
          : response.UnwrapValue().ResultCode.ToString();
        return new ConversionSetupResult(
          false,
          $"Sapera refused moving line {entry.Id} ({Line(entry)}): {text}. {moved} of {source.Count} lines were moved.");
      }
      moved++;
    }
    const string voucherHint = "Finanskladde";
    string note = Noted(voucherHint,
      $"Kladden '{batch.DisplayName}': {moved} linjer flyttet fra bilag {fromAppendixNo} til bilag {toAppendixNo} (" +
      string.Join("; ", source.Select(Line)) + $"), så bilaget kan bogføres. {reason}");
    return new ConversionSetupResult(
      true,
      $"Moved {moved} lines from voucher {fromAppendixNo} to {toAppendixNo}; voucher {toAppendixNo} has {page.Count} unbooked lines summing to {net:N2}.{note}");
  }

}
