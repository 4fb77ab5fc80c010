/*
 * Carries out conversion setup steps on the ledger and reads stock drafts, each public method
 * opening a session token scope and asking for confirmation before any change. One method switches
 * whether financial accounts need a customer or supplier, updating only accounts whose flag
 * differs. Another marks VAT as settled period by period, recounting unsettled entries after each
 * step with a one-row page request that returns only the total count. The stock draft listing
 * finds a draft by name, takes its unbooked lines, and flags duplicate serial numbers and suffixed
 * ones, the latter found by paging through every machine of each product involved.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
	/// <summary>
	/// Returns success only when every requested number is in the chart and no update was refused;
	/// a partial run still reports which accounts changed.
	/// </summary>
	public ConversionSetupResult SetAccountsActorRequired(IReadOnlyList<int> accountNumbers, bool required)
	{
		using var scope = TokenContext.BeginScope(SessionToken());

		var client = _modelController.Resolve<IFinancialAccountApiServiceClient>();
		// Deleted accounts are left out, so their numbers land in the not-found list. The
		// dictionary is keyed by number, so ToDictionary throws if two non-deleted accounts share
		// one.
		var accounts = client.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(_modelController.ActiveSessionInfo.OrganizationalUnitId) }).UnwrapValues()
			.Where(it => !it.IsDeleted).ToDictionary(it => it.Number);

		var notInChart = accountNumbers.Distinct().Where(it => !accounts.ContainsKey(it)).ToList();
		// Distinct makes a repeated number count once, and accounts already at the wanted value
		// are dropped; for example, input [1000, 1000, 2000] with 1000 already required leaves
		// only 2000.
		var toChange = accountNumbers.Distinct().Where(accounts.ContainsKey).Select(it => accounts[it]).Where(it => it.IsActorRequired != required).ToList();
		// With nothing to change no confirmation is asked, and success then depends only on every
		// number being found.
		if (toChange.Count == 0)
			return new ConversionSetupResult(notInChart.Count == 0, "Nothing to change" + (notInChart.Count > 0 ? $"; not in the chart of accounts: {string.Join(", ", notInChart)}" : "") + ".");

		if (!Confirmed($"{(required ? "Kræv" : "Kræv ikke")} kunde/leverandør på {toChange.Count} konti: {string.Join(", ", toChange.Select(it => $"{it.Number} {it.DisplayName}"))}?"))
			return new ConversionSetupResult(false, "Not confirmed: nothing changed.");

		var changed = new List<int>();
		var refused = new List<string>();
		// Updates run one at a time, and a refusal does not stop the loop, so later accounts are
		// still tried.
		foreach (var account in toChange)
		{
			var result = client.UpdateFinancialAccount(new UpdateFinancialAccountCommand
			{
				EntityId = account.Id,
				ModelUpdates = [new ChangeFinancialAccountModelUpdate { IsActorRequired = Optional.New(required) }],
			}).UnwrapValue();

			// A refused update is recorded with its result code instead of being thrown.
			if (result.IsSuccess)
				changed.Add(account.Number);
			else
				refused.Add($"{account.Number} ({result.ResultCode})");
		}

		// Here success depends only on refusals; numbers not in the chart are listed but do not
		// fail the result, unlike on the early return above.
		return new ConversionSetupResult(refused.Count == 0, $"Customer/supplier {(required ? "required" : "not required")} on: {(changed.Count == 0 ? "none" : string.Join(", ", changed))}." + (refused.Count > 0 ? $" Refused: {string.Join(", ", refused)}." : "") + (notInChart.Count > 0 ? $" Not found: {string.Join(", ", notInChart)}." : ""));
	}

	public ConversionSetupResult SettleVat(IReadOnlyList<string> periods, string reason)
	{
		// Periods with the same end date are kept once and ordered by end, so they are settled
		// oldest first.
		var parsed = periods.Select(VatPeriod.Parse).DistinctBy(it => it.End).OrderBy(it => it.End).ToList();
		// An empty list is a caller error, thrown before any session scope is opened.
		if (parsed.Count == 0)
			throw new ArgumentException("No periods.");

		using var scope = TokenContext.BeginScope(SessionToken());
		var client = _modelController.Resolve<IFinancialEntryApiServiceClient>();

		// The run is refused when any entry dated from the earliest period's end onward is already
		// settled, because the message warns that settling it would clear those.
		var settledAfter = CountFinancialEntries(client, from: parsed[0].End, upTo: null, settled: true);
		if (settledAfter > 0)
			return new ConversionSetupResult(false, $"{settledAfter:N0} entries after {parsed[0].End:yyyy-MM-dd} are VAT settled already; settling {parsed[0].Label} would clear that. Nothing changed.");

		var last = parsed[^1];
		// Counts unsettled entries up to the last period's end. Zero means there is nothing to do
		// and is reported as success without asking.
		var toGo = CountFinancialEntries(client, from: null, upTo: last.End, settled: false);
		if (toGo == 0)
			return new ConversionSetupResult(true, $"Every entry up to {last.End:yyyy-MM-dd} is VAT settled already.");

		if (!Confirmed($"Markér momsen som afregnet på {toGo:N0} finansposteringer til og med {last.End:dd-MM-yyyy}, i bidder: {string.Join(", ", parsed.Select(it => it.Label))}? Der indberettes intet til Skat. {reason}"))
			return new ConversionSetupResult(false, "Not confirmed: nothing changed.");

		var settledNow = new List<string>();
		// The loop stops at the first failure and reports the periods already settled, which stay
		// settled.
		foreach (var period in parsed)
		{
			var result = client.SettleFinancialEntriesVat(new SettleFinancialEntriesVatCommand { PeriodKind = period.Kind, Year = period.Year });
			if (result.IsFailed)
				return new ConversionSetupResult(false, $"{period.Label}: Sapera refused it ({result.Error}). Settled before it: {(settledNow.Count == 0 ? "none" : string.Join(", ", settledNow))}.");

			// An OK answer is not taken on trust: the ledger is counted again.
			var notSettled = CountFinancialEntries(client, from: null, upTo: period.End, settled: false);
			// Any unsettled entries left up to this period's end after an OK answer fail the run.
			if (notSettled > 0)
				return new ConversionSetupResult(false, $"{period.Label}: Sapera answered OK, but {notSettled:N0} entries up to {period.End:yyyy-MM-dd} are still not VAT settled. Split it into smaller periods. Settled before it: {(settledNow.Count == 0 ? "none" : string.Join(", ", settledNow))}.");

			settledNow.Add(period.Label);
		}

		// toGo is the count taken before settling, not a recount.
		return new ConversionSetupResult(true, $"VAT settled up to {last.End:yyyy-MM-dd} ({toGo:N0} entries), in: {string.Join(", ", settledNow)}. Nothing was reported to the tax authority.");
	}

	/// <summary>
	/// Counts matching entries without loading them: a one-row page with IncludeOverallEntryCount
	/// makes the server report the total, and a missing total counts as zero. A null bound leaves
	/// that side of the date range open.
	/// </summary>
	private static int CountFinancialEntries(IFinancialEntryApiServiceClient client, DateTimeOffset? from, DateTimeOffset? upTo, bool settled)
	{
		// IsNotNull on the settled-at date selects settled entries, and IsNull selects unsettled
		// ones.
		var filter = new NullableDateRangeFilter(settled ? NullableRangeFilterKind.IsNotNull : NullableRangeFilterKind.IsNull, null);
		var page = client.GetFinancialEntryPage(new GetFinancialEntryPageRequest
		{
			Offset = 0,
			Count = 1,
			IncludeOverallEntryCount = true,
			VatSettledAt = Optional.New(filter),
			FinancialDateFrom = from is null ? default : Optional.New(from.Value),
			FinancialDateTo = upTo is null ? default : Optional.New(upTo.Value),
		}).UnwrapValue();
		return page.OverallEntryCount ?? 0;
	}

	private StockDraft StockDraftNamed(string draftName)
	{
		// The name is trimmed and matched case-insensitively; with several matches, the first
		// draft returned wins.
		var draft = _modelController.Resolve<IStockDraftApiServiceClient>().GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest()).UnwrapValue()
			.FirstOrDefault(it => string.Equals(it.StockDraft.DisplayName, draftName.Trim(), StringComparison.OrdinalIgnoreCase))?.StockDraft;
		return draft ?? throw new ArgumentException($"No stock draft '{draftName}'.");
	}

	private List<StockDraftEntry> UnbookedEntries(StockDraft draft)
	{
		var entries = _modelController.Resolve<IStockDraftEntryApiServiceClient>().GetStockDraftEntries(new GetStockDraftEntriesRequest { StockDraftId = draft.Id }).UnwrapValue();
		// Booked lines are dropped, so every count and total in the listing covers unbooked lines
		// only.
		return entries.Where(it => !it.IsBooked).ToList();
	}

	// Lists the draft's unbooked lines and flags those whose product and serial number occur more than once in the draft, and those whose serial number other machines of the product carry with a numeric suffix.
	public StockDraftLinesResult ListStockDraftEntries(string draftName, string product, string serialNumber, bool problemsOnly)
	{
		using var scope = TokenContext.BeginScope(SessionToken());

		var draft = StockDraftNamed(draftName);
		var unbooked = UnbookedEntries(draft);

		// Lines sharing product and serial number (case-insensitive) within the draft.
		var twice = unbooked
			.Where(it => it.Product is not null && FirstSerialNumber(it) is not null)
			.GroupBy(it => (ProductId: it.Product!.Id, Serial: FirstSerialNumber(it)!.ToUpperInvariant()))
			.Where(it => it.Count() > 1)
			.SelectMany(it => it)
			.Select(it => it.Id).ToHashSet();

		// Machines of the same product whose serial number is one of the lines' serial numbers plus a _<digits> suffix.
		var suffixed = SuffixedSerials(unbooked.Where(it => it.Product is not null && FirstSerialNumber(it) is not null).Select(it => (ProductId: it.Product!.Id, Serial: FirstSerialNumber(it)!)).ToList());

		// The product filter is an exact case-insensitive identifier match, and the serial filter
		// a case-insensitive substring of the line's first serial number; a null filter lets every
		// line through. Flags are computed over the whole draft before filtering, so a line is
		// flagged even when its twin is filtered out.
		var lines = unbooked
			.Where(it => product is null || string.Equals(it.Product?.Identifier, product.Trim(), StringComparison.OrdinalIgnoreCase))
			.Where(it => serialNumber is null || FirstSerialNumber(it)?.Contains(serialNumber.Trim(), StringComparison.OrdinalIgnoreCase) == true)
			.Select(it =>
			{
				var serial = FirstSerialNumber(it);
				List<string> flags = [];
				if (twice.Contains(it.Id))
					flags.Add("the machine's serial number is on another line of the draft too");
				// The serial is upper-cased to match the keys SuffixedSerials builds.
				if (serial is not null && it.Product is not null && suffixed.TryGetValue((it.Product.Id, serial.ToUpperInvariant()), out var others))
					flags.Add($"another machine of the product has {serial}; the machine(s) {string.Join(", ", others)} got a suffix, so booking picks the one with {serial}");

				// Lines without a product get an empty identifier, and the barcode comes from the
				// first instance draft, if any.
				return new StockDraftLine(it.Id, it.Product?.Identifier ?? "", serial, it.ProductInstanceDrafts?.FirstOrDefault()?.Barcode,
					it.Count, it.CostPrice, it.StockDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture),
					it.CreatedAt.ToLocalTime().ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
					flags.Count == 0 ? null : string.Join("; ", flags));
			})
			.Where(it => !problemsOnly || it.Problem is not null)
			.ToList();

		// The line count and value cover all unbooked lines regardless of filters; for example,
		// two lines of count 3 at 10.00 total 60.00. Only the first 300 filtered lines are
		// returned, with a note when more matched.
		return new StockDraftLinesResult(draft.DisplayName, unbooked.Count, unbooked.Sum(it => it.Count * it.CostPrice),
			lines.Count, [.. lines.Take(300)],
			lines.Count > 300 ? "Only the first 300 lines: narrow it with product, serialNumber or problemsOnly." : null);
	}

	// Per product and upper-cased serial number: the product's machines whose serial number is that serial number plus a _<digits> suffix.
	private Dictionary<(int ProductId, string SerialNo), List<string>> SuffixedSerials(IReadOnlyList<(int ProductId, string SerialNo)> lines)
	{
		var result = new Dictionary<(int, string), List<string>>();
		// With no lines, no product lookup is made.
		if (lines.Count == 0)
			return result;

		// Upper-casing makes the match with machine serial numbers case-insensitive.
		var wanted = lines.Select(it => (it.ProductId, Serial: it.SerialNo.ToUpperInvariant())).ToHashSet();
		var products = _modelController.Resolve<IProductInstanceApiServiceClient>();

		// Machines are fetched once per distinct product, not once per line.
		foreach (var productId in wanted.Select(it => it.ProductId).Distinct())
		{
			var instances = new List<ProductInstance>();
			var offset = 0;
			while (true)
			{
				var page = products.GetProductInstancePage(new GetProductInstancePageRequest { Offset = offset, Count = VouchersPerLookup, ProductIds = Optional.New<IList<int>>([productId]) }).UnwrapValue().Entries;
				instances.AddRange(page);
				// A short page ends the paging. When the total is an exact multiple of the page
				// size, one extra empty page is fetched.
				if (page.Count < VouchersPerLookup)
					break;
				offset += VouchersPerLookup;
			}

			foreach (var instance in instances)
			{
				var serial = instance.SerialNumber;
				// Machines without a serial number cannot carry a suffix.
				if (serial is null)
					continue;
				// The greedy group takes everything before the last underscore that is followed
				// only by digits: 'AB12_3' gives 'AB12' and 'AB_1_2' gives 'AB_1', while 'AB12'
				// and 'AB_x' do not match.
				var match = System.Text.RegularExpressions.Regex.Match(serial, @"^(.*)_\d+$");
				if (!match.Success)
					continue;
				var key = (productId, match.Groups[1].Value.ToUpperInvariant());
				// Only base serials that occur on a draft line of the same product are kept.
				if (!wanted.Contains(key))
					continue;
				if (!result.TryGetValue(key, out var list))
					result[key] = list = [];
				// Each matching machine is listed by identifier with its full serial number, such
				// as 'M7 (AB12_3)'.
				list.Add(instance.Identifier + " (" + serial + ")");
			}
		}

		return result;
	}
}
