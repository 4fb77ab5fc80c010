/*
 * Wraps the remote accounting service for one cash register's organizational unit: it lists,
 * creates, updates and deletes drafts, reads and writes draft entries, looks up accounts, VAT
 * codes, currencies and actors, and validates and books drafts. Every remote call goes through
 * access.Session.CallAsync, which supplies a client resolver, and each answer is unwrapped before
 * it is mapped into the app's own records. Accounts and VAT codes are cached together with the
 * unit id they were read for, while currencies and the financial setup are kept for the instance's
 * lifetime once loaded. Whole-draft validation and booking are started by a command and then
 * polled once a second until they finish, fail or pass a three-minute deadline on the injected
 * TimeProvider. Line maps a service entry into a DraftLine, and CreateAsync and UpdateAsync map it
 * back, using Currency and PlannedSettlements for the nested parts.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// Sapera's drafts, their entries and their booking, for this cash register's unit.
public sealed class PostingDrafts(RegisterAccess access, TimeProvider time)
{
	/// The most lines LinesAsync reads from one draft.
	public const int MaxLines = 1000;

	/// <summary>
	/// LinesAsync reads this many entries per request, so with MaxLines at 1000 it makes at most
	/// ten requests: full pages at offsets 0 through 900 move the offset to 1000, which ends the
	/// loop.
	/// </summary>
	private const int PageSize = 100;
	/// <summary>
	/// Deadline for polling validation and booking requisitions. Each InProgress answer waits one
	/// second before the next poll, so a run makes at most about 180 polls before it gives up with
	/// a TimeoutException.
	/// </summary>
	private static readonly TimeSpan RequisitionTimeout = TimeSpan.FromMinutes(3);

	/// Drafts this cash register may keep posting to: not deleted, not hidden, not system-made.
	public async Task<IReadOnlyList<DraftSummary>> DraftsAsync()
	{
		// Reads every draft of the unit together with its entry count in one call. The filter
		// below runs on the client side.
		IReadOnlyList<DraftInfo> drafts = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().GetAllDraftsInfoAsync(new GetAllDraftsInfoRequest
			{
				OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
			})).UnwrapValue());

		// A draft without a default entry type is shown as financial. Names are sorted
		// case-insensitively in the current culture, so the order follows the register's language.
		return drafts
			.Where(it => !it.Draft.IsDeleted && !it.Draft.IsHidden && !it.Draft.IsSystem)
			.Select(it => new DraftSummary(it.Draft.Id, it.Draft.DisplayName, it.Draft.Identifier,
				it.DraftEntriesCount, it.Draft.DefaultEntryType?.Kind ?? EntryKind.Financial, it.Draft.DefaultSelectedCell, it.Draft.IsAutoBookPossible,
				it.Draft.SkipSetDraftEntriesVatTypeAutomatically)
			{
				NumberSeriesId = it.Draft.AppendixNumberSeries?.Id,
				DraftTypeId = it.Draft.DraftType?.Id,
			})
			.OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
			.ToList();
	}

	/// Number series and draft types to create a draft from.
	public async Task<(IReadOnlyList<NamedChoice> NumberSeries, IReadOnlyList<NamedChoice> DraftTypes)> DraftChoicesAsync()
	{
		// Number series are requested for this unit only, while draft types below are requested
		// without a unit and apply to every unit.
		IList<AccountingNumberSeries> series = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IAccountingNumberSeriesApiServiceAsyncClient>().GetAllAccountingNumberSeriesAsync(new GetAllAccountingNumberSeriesRequest
			{
				OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
			})).UnwrapValue())!;
		IList<DraftType> types = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftTypeApiServiceAsyncClient>().GetAllDraftTypesAsync(new GetAllDraftTypesRequest())).UnwrapValue())!;

		// A series label shows its range, for example a series running from 1 to 999 reads "Name
		// (1-999)". A series without an end number shows an ellipsis instead, and the end number
		// is formatted invariantly. Series are sorted by label, and types by id. A type without a
		// display name falls back to its system name.
		return (series.Select(it => new NamedChoice(it.Id, $"{it.DisplayName} ({it.StartNumber}-{it.EndNumber?.ToString(CultureInfo.InvariantCulture) ?? "…"})"))
				.OrderBy(it => it.Name).ToList(),
			types.Select(it => new NamedChoice(it.Id, it.DisplayName ?? it.SystemName!)).OrderBy(it => it.Id).ToList());
	}

	/// <summary>
	/// Returns the id of the new draft. The entry types are read first, so a missing financial type
	/// fails before anything is created. A missing number series or draft type throws while the
	/// command is being built, so no create request is sent.
	/// </summary>
	public async Task<int> CreateDraftAsync(DraftForm form)
	{
		// The draft defaults to the financial entry type.
		IList<EntryType> types = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IFinancialEntryTypeApiServiceAsyncClient>().GetAllEntryTypesAsync(new GetAllEntryTypesRequest())).UnwrapValue())!;
		// The draft's default entry type is set to the first type of financial kind. When the
		// service has no such type, the method stops here with a localized error.
		EntryType financial = types.FirstOrDefault(it => it.Kind == EntryKind.Financial)
			?? throw new InvalidOperationException(Texts.L("Sapera har ingen finansposteringstype"));

		return await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().CreateDraftAsync(new CreateDraftCommand
			{
				DisplayName = form.Name.Trim(), Identifier = form.Identifier.Trim(),
				AppendixNumberSeriesId = form.NumberSeriesId ?? throw new InvalidOperationException(Texts.L("Vælg en bilagsnummerserie")),
				DraftTypeId = form.DraftTypeId ?? throw new InvalidOperationException(Texts.L("Vælg en kladdetype")),
				DefaultSelectedCell = form.DefaultCell,
				OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
				ModelUpdates = [new ChangeDraftModelUpdate { DefaultEntryTypeId = financial.Id.ToOptional() }],
			})).UnwrapValue());
	}

	/// <summary>
	/// Sends one model update carrying the form's trimmed name and identifier and its default cell.
	/// Unlike CreateDraftAsync, a form without a number series or draft type does not throw here;
	/// it passes null for that field.
	/// </summary>
	public async Task UpdateDraftAsync(int draftId, DraftForm form)
	{
		await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().UpdateDraftAsync(new UpdateDraftCommand
			{
				EntityId = draftId,
				ModelUpdates =
				[
					new ChangeDraftModelUpdate
					{
						DisplayName = form.Name.Trim().ToOptional(), Identifier = form.Identifier.Trim().ToOptional(),
						AppendixNumberSeriesId = form.NumberSeriesId is { } seriesId ? seriesId.ToOptional() : null,
						DraftTypeId = form.DraftTypeId is { } typeId ? typeId.ToOptional() : null,
						DefaultSelectedCell = form.DefaultCell.ToOptional(),
					},
				],
			})).UnwrapValue());
	}

	/// Why the draft cannot be deleted, or null when it is gone.
	public async Task<string?> DeleteDraftAsync(int draftId)
	{
		// The result code drives the switch below. Any code the switch does not list throws an
		// exhaustive-match failure instead of being treated as success.
		DeleteResultCode code = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().DeleteAccountingDraftAsync(new DeleteAccountingDraftCommand
			{
				DraftId = draftId,
			})).UnwrapValue());
		// A draft that is already gone is reported as done.
		return code switch
		{
			DeleteResultCode.Success => null,
			DeleteResultCode.EntityNotExists => null,
			DeleteResultCode.EntityInUse => Texts.L("Kladden er i brug (posteringer, kasser eller opsætning) og kan ikke slettes"),
			_ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(code),
		};
	}

	/// Accounts of this cash register's unit, enabled and not deleted.
	public async Task<IReadOnlyList<LedgerAccount>> AccountsAsync()
	{
		// The cache holds only one unit's accounts. A call for another unit id reads that unit
		// again and replaces the cached list.
		int ou = access.OrganizationalUnitId;
		if (_accounts is { Item1: var cached, Item2: var accounts } && cached == ou)
			return accounts;

		// The setup request asks for this unit only. It answers with a map from unit to metadata
		// record and a map from metadata record to accounts.
		FinancialAccountsSetup setup = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IFinancialAccountApiServiceAsyncClient>().GetFinancialAccountsSetupAsync(new GetFinancialAccountsSetupRequest
			{
				OrganizationalUnitIds = [ou],
			})).UnwrapValue());

		// The accounts of the metadata record this unit belongs to, or all of them when it has none.
		int? metadata = setup.OrganizationalUnitIdToMetadataRecord.FirstOrDefault(it => it.Key == ou).Value?.Id;
		// When the unit maps to metadata record 7, only the accounts filed under key 7 remain.
		// With no mapping, the accounts of every record are merged. Disabled or deleted accounts
		// are dropped. The VAT type id falls back to the nested VatType's id, and the list is
		// sorted by account number.
		List<LedgerAccount> list = setup.MetadataRecordIdToFinancialAccounts
			.Where(it => metadata is null || it.Key == metadata)
			.SelectMany(it => it.Value)
			.Where(it => it.IsEnabled && !it.IsDeleted)
			.Select(it => new LedgerAccount(it.Id, it.Number, it.DisplayName, it.VatTypeId ?? it.VatType?.Id, it.IsEnabledForManualEntries, it.SuppressVatIfContraAccount))
			.OrderBy(it => it.Number)
			.ToList();
		// Stored with the unit id it was read for, so the check above can tell whether the cache
		// still fits.
		_accounts = (ou, list);
		return list;
	}
	(int, IReadOnlyList<LedgerAccount>)? _accounts;

	/// Sapera's currencies, the default first.
	public async Task<IReadOnlyList<LedgerCurrency>> CurrenciesAsync()
		=> _currencies ??= await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest())).UnwrapValues()
			.Select(it => new LedgerCurrency(it.Id, it.IsoCode, it.DisplayName, it.IsDefault))
			.OrderByDescending(it => it.IsDefault).ThenBy(it => it.IsoCode, StringComparer.Ordinal)
			.ToList());
	/// <summary>
	/// Filled on the first call and never refreshed or keyed by unit, so every later call returns
	/// the same list without asking the service again.
	/// </summary>
	IReadOnlyList<LedgerCurrency>? _currencies;

	/// Sapera's rate for a currency on a date, or null when it has none.
	public async Task<decimal?> ExchangeRateAsync(int currencyId, DateTimeOffset date)
	{
		// The service wraps the rate in a GetResult. An unsuccessful result becomes null for the
		// caller rather than an exception.
		GetResult<ExchangeRate?> result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>().GetExchangeRateForDateAsync(new GetExchangeRateForDateRequest
			{
				Date = date, ForeignCurrencyId = currencyId,
			})).UnwrapValue());
		return result.IsSuccess() ? result.UnwrapValue()!.Rate : null;
	}

	/// VAT codes usable on this cash register's unit, by code.
	public async Task<IReadOnlyList<VatCode>> VatCodesAsync()
	{
		// The same per-unit cache as for accounts: a matching unit id returns the stored list
		// without a call.
		int ou = access.OrganizationalUnitId;
		if (_vatCodes is { Item1: var cached, Item2: var codes } && cached == ou)
			return codes;

		// A code without a code string gets an empty code, and its name falls back to the code and
		// then to an empty string. A missing rate becomes 0, and VatAmount then treats that code
		// as having no VAT.
		List<VatCode> list = (await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IVatTypeApiServiceAsyncClient>().GetAllVatTypesAsync(new GetAllVatTypesRequest
			{
				OrganizationalUnitId = ou.ToOptional(),
			})).UnwrapValue())!)
			.Select(it => new VatCode(it.Id, it.Code ?? "", it.DisplayName ?? it.Code ?? "", it.Rate ?? 0, it.DeductionRate))
			.OrderBy(it => it.Code, StringComparer.CurrentCultureIgnoreCase)
			.ToList();
		_vatCodes = (ou, list);
		return list;
	}
	(int, IReadOnlyList<VatCode>)? _vatCodes;

	/// Customers or suppliers matching the text, by the entry's kind.
	public async Task<IReadOnlyList<LedgerActor>> SearchActorsAsync(EntryKind kind, string search)
	{
		// Financial entries have no customer or supplier, and a blank search would match
		// everything, so both cases return an empty list without a call.
		if (kind == EntryKind.Financial || string.IsNullOrWhiteSpace(search))
			return [];

		// Only the first 20 matches are read. A debtor entry searches the customer role, and every
		// other non-financial kind searches the supplier role.
		GetActorsPageResult page = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(new GetActorsPageRequest
			{
				Offset = 0, Count = 20,
				RoleSystemName = (kind == EntryKind.Debtor ? "Customer" : "Supplier").ToOptional(),
				SearchPattern = search.Trim().ToOptional(),
				PropertiesToLoad = ActorProperties.FieldSet,
			})).UnwrapValue())!;
		// The shown name comes from Customers.Item applied to each actor. The results are then
		// sorted by that name in the current culture.
		return page.Entries
			.Select(it => new LedgerActor(it.Id, Customers.Item(it).Name))
			.OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
			.ToList();
	}

	/// Names for the given actors, archived ones too, in one query.
	public async Task<IReadOnlyDictionary<int, string?>> ActorNamesAsync(IReadOnlyCollection<int> ids)
	{
		// An empty id set returns an empty dictionary without calling the service.
		if (ids.Count == 0)
			return new Dictionary<int, string?>();

		// The page size equals the number of ids, so one request can hold all of them. Archived
		// actors are included so that older entries still get names.
		GetActorsPageResult page = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(new GetActorsPageRequest
			{
				Offset = 0, Count = ids.Count,
				ActorIds = ids.ToList().ToOptional<IList<int>>(),
				IncludeArchived = true.ToOptional(),
				PropertiesToLoad = ActorProperties.FieldSet,
			})).UnwrapValue())!;
		// Ids the service does not return are absent from the dictionary, so callers must check
		// for a missing key instead of expecting a null value. A repeated id in the answer makes
		// ToDictionary throw.
		return page.Entries.ToDictionary(it => it.Id, it => (string?)Customers.Item(it).Name);
	}

	/// What Sapera gives a new entry by actor: its debtor or creditor preferences, else the accounting setup's
	/// defaults. The date fixes the payment's due date.
	public async Task<ActorDefaults> ActorDefaultsAsync(EntryKind kind, int actorId, DateTimeOffset date)
	{
		// The financial setup is read for the unit that is current on the first call and kept
		// afterwards. If the service returns no setup, the field stays null and the next call asks
		// again.
		int ou = access.OrganizationalUnitId;
		_setup ??= await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IFinancialSetupApiServiceAsyncClient>().GetFinancialSetupByOrganizationUnitAsync(
				new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = ou })).UnwrapValue().GetValueOrDefault());

		// Debtor preferences supply only a receivable account and a due date. The draft-entry
		// account, VAT type and description are left null on this path.
		if (kind == EntryKind.Debtor)
		{
			DebtorCategoryPreferences? preferences = await access.Session.CallAsync(async clients =>
				(await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorPreferencesAsync(new GetActorDebtorPreferencesRequest
				{
					ActorId = actorId, OrganizationalUnitId = ou.ToOptional(),
				})).UnwrapValue().GetValueOrDefault());
			// The actor's own account wins over the setup's default customer account. When neither
			// exists, the account is null.
			return new ActorDefaults(preferences?.FinancialAccount?.Id ?? _setup?.DefaultCustomerAccountId, null, null, null,
				DueDate(date, preferences?.PaymentTerm));
		}

		// Every kind other than debtor reaches this path and is treated as a creditor.
		CreditorCategoryPreferences? creditorPreferences = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ICreditorCategoryApiServiceAsyncClient>().GetActorCreditorPreferencesAsync(new GetActorCreditorPreferencesRequest
			{
				ActorId = actorId, OrganizationalUnitId = ou.ToOptional(),
			})).UnwrapValue().GetValueOrDefault());
		// A custom VAT type set on the creditor overrides the default VAT type from its
		// preferences.
		VatType? vat = creditorPreferences?.CustomVatType ?? creditorPreferences?.DefaultVatType;
		// The supplier account falls back to the setup's default supplier account, and a blank
		// default description becomes null so that it does not fill an empty field.
		return new ActorDefaults(creditorPreferences?.FinancialAccount?.Id ?? _setup?.DefaultSupplierAccountId,
			creditorPreferences?.DefaultDraftEntryAccount?.Id, vat?.Id, string.IsNullOrWhiteSpace(creditorPreferences?.DefaultDraftEntryDescription)
				? null : creditorPreferences.DefaultDraftEntryDescription, DueDate(date, creditorPreferences?.PaymentTerm));
	}
	FinancialSetup? _setup;

	/// The due date a paid-by-term entry proposes: the payment term's days after the bookkeeping date, counted from the
	/// month end when the term says it is the running month's.
	internal static DateTimeOffset? DueDate(DateTimeOffset date, PaymentTerm? term)
	{
		// Without a payment term there is no due date to propose.
		if (term is null)
			return null;
		// With a running-month term, counting starts from the last day of the date's month.
		// Otherwise it starts from the date itself, with the time of day dropped.
		DateTime from = term.IsRunningMonth
			? new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month))
			: date.Date;
		// For the 10th of a 30-day month and a 14-day term, a running-month term gives the 14th of
		// the next month and an ordinary term gives the 24th. The original UTC offset is kept.
		return new DateTimeOffset(from.AddDays(term.PaymentDueDays), date.Offset);
	}

	/// Removes the draft's entries, or just one appendix's; null when done, otherwise why not.
	public async Task<string?> ClearAsync(int draftId, int? appendixNo)
	{
		// A null appendix number sends no list, and the whole draft's entries are removed.
		// Otherwise a one-item list limits the removal to that appendix.
		RemoveDraftEntriesFromDraftResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftEntryApiServiceAsyncClient>().RemoveDraftEntriesFromDraftAsync(new RemoveDraftEntriesFromDraftCommand
			{
				DraftId = draftId,
				AppendixNumbers = appendixNo is { } only ? new List<int> { only }.ToOptional() : null,
			})).UnwrapValue())!;
		// NothingToRemove is returned as a message and not as success, so the caller can tell that
		// nothing was removed.
		return result.ResultCode switch
		{
			RemoveDraftEntriesFromDraftResultCode.Success => null,
			RemoveDraftEntriesFromDraftResultCode.NothingToRemove => Texts.L("Ingenting at slette"),
			RemoveDraftEntriesFromDraftResultCode.InsufficientPermissions => Texts.L("Du har ikke adgang til at rydde kladden."),
			_ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.ResultCode),
		};
	}

	/// What renumbering an appendix needs: its id for the command, whether it has booked entries, and whether this
	/// cash register's user is an administrator. Null when the appendix is no longer there.
	public async Task<(int Id, bool HasBookedEntries, bool IsAdmin)?> AppendixToRenumberAsync(int appendixNo)
	{
		// All three remote steps run inside one CallAsync, so the lookup, the booked-entry check
		// and the administrator query share the same client resolver.
		return await access.Session.CallAsync(async clients =>
		{
			Response<GetResult<Appendix?>> response = await clients.Resolve<IAppendixApiServiceAsyncClient>()
				.GetAppendixByNumberAsync(new GetAppendixByNumberRequest
				{
					AppendixNo = appendixNo, OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
				});
			// An appendix number that no longer exists gives null for the whole method instead of
			// an error.
			if (response.UnwrapValue().GetValueOrDefault() is not { } appendix)
				return default((int, bool, bool)?);

			Response<CheckAppendixHasFinancialEntriesResult> hasFinancialEntries = await clients.Resolve<IAppendixApiServiceAsyncClient>()
				.CheckAppendixHasFinancialEntriesAsync(new CheckAppendixHasFinancialEntriesRequest { AppendixId = appendix.Id });
			CheckAppendixHasFinancialEntriesResult check = hasFinancialEntries.UnwrapValue();
			// A missing permission to inspect the appendix throws instead of being reported as a
			// flag.
			if (check.ResultCode == CheckAppendixHasFinancialEntriesResultCode.InsufficientPermissions)
				throw new InvalidOperationException(Texts.L("Du har ikke adgang til bilaget."));

			// With no user id, the user counts as not an administrator and no membership query is
			// made.
			bool isAdmin = access.UserId is { } userId && await Administrators.IsMemberAsync(clients, userId);
			// A null answer to the booked-entries check counts as no booked entries.
			return (appendix.Id, check.HasFinancialEntries ?? false, isAdmin);
		});
	}

	/// Sapera's ChangeAppendixNumber; null when renumbered, otherwise why it failed.
	public async Task<string?> ChangeAppendixNumberAsync(int appendixId, int appendixNo, int newNumber, bool hasBooked)
	{
		// The caller's hasBooked flag is sent as the permission to renumber despite booked
		// entries. When it is false, an appendix with booked entries comes back as
		// AppendixContainsBookedEntries.
		CommandResult<ChangeAppendixNumberResultCode> result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IAppendixApiServiceAsyncClient>().ChangeAppendixNumberAsync(new ChangeAppendixNumberCommand
			{
				AppendixId = appendixId, NewAppendixNumber = newNumber, AllowChangeIfBookedEntriesPresented = hasBooked.ToOptional(),
			})).UnwrapValue())!;
		// The old appendix number is used only in the booked-entries message, and the new number
		// only in the two conflict messages.
		return result.ResultCode switch
		{
			ChangeAppendixNumberResultCode.Success => null,
			ChangeAppendixNumberResultCode.NewAppendixNumberAlreadyUsed => Texts.LF("Bilagsnummer {0} er allerede i brug", newNumber),
			ChangeAppendixNumberResultCode.NewAppendixNumberInRangeOfOtherNumberSeries => Texts.LF("Bilagsnummer {0} er i konflikt med en anden nummerserie", newNumber),
			ChangeAppendixNumberResultCode.AppendixContainsBookedEntries => Texts.LF("Bilag {0} indeholder bogførte posteringer.", appendixNo),
			_ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(result.ResultCode),
		};
	}

	/// The draft's unbooked lines, in appendix order.
	public async Task<IReadOnlyList<DraftLine>> LinesAsync(int draftId)
	{
		// Pages through the draft's unbooked entries, each loaded with its appendix, entry type,
		// accounts, VAT type and planned settlements. A draft with more than MaxLines entries is
		// cut off at that count.
		List<DraftLine> lines = [];
		for (int offset = 0; offset < MaxLines;)
		{
			GetDraftEntriesPageResult page = await access.Session.CallAsync(async clients =>
				(await clients.Resolve<IDraftEntryApiServiceAsyncClient>().GetDraftEntriesPageAsync(new GetDraftEntriesPageRequest
				{
					Offset = offset, Count = PageSize, DraftId = draftId.ToOptional(), IncludeBooked = false.ToOptional(),
					PropertiesToLoad = (DraftEntryPropertiesToLoad.Appendix | DraftEntryPropertiesToLoad.EntryType | DraftEntryPropertiesToLoad.Accounts
						| DraftEntryPropertiesToLoad.VatType | DraftEntryPropertiesToLoad.PlannedSettlements).ToOptional(),
				})).UnwrapValue())!;

			lines.AddRange(page.Entries.Select(Line));
			// A short page, including an empty one, means the draft has no more entries, so the
			// loop stops without another request.
			if (page.Entries.Count < PageSize)
				break;
			offset += PageSize;
		}

		// Lines without an appendix number sort before numbered ones. Within an appendix, lines
		// are ordered by entry id.
		return lines.OrderBy(it => it.AppendixNo).ThenBy(it => it.Id).ToList();
	}

	/// <summary>
	/// Returns the new entry's id. A line without an appendix number or account throws while the
	/// command is built, so nothing is sent. An empty description is sent as an empty string after
	/// trimming.
	/// </summary>
	public async Task<int> CreateAsync(int draftId, DraftLine line)
	{
		return await access.Session.CallAsync(async clients =>
		{
			IDraftEntryApiServiceAsyncClient service = clients.Resolve<IDraftEntryApiServiceAsyncClient>();
			// Optional fields are left unset when empty. A contra account is always sent with the
			// financial kind. An actor is dropped for financial lines, and blank texts, an empty
			// settlement list and a line without currency send nothing. A line without its own
			// unit uses the register's unit.
			return (await service.CreateDraftEntryAsync(new CreateDraftEntryCommand
			{
				DraftId = draftId,
				AppendixNo = line.AppendixNo ?? throw new InvalidOperationException(Texts.L("Bilagsnr. mangler")),
				AccountId = line.AccountId ?? throw new InvalidOperationException(Texts.L("Finanskonto mangler")),
				Amount = line.Amount,
				Description = line.Description.Trim(),
				EntryTypeKind = line.Kind,
				FinancialDate = line.Date,
				OrganizationalUnitId = line.OrganizationalUnitId ?? access.OrganizationalUnitId,
				ContraAccountId = line.ContraAccountId?.ToOptional(),
				ContraEntryTypeKind = line.ContraAccountId is null ? null : EntryKind.Financial.ToOptional(),
				VatTypeId = line.VatTypeId?.ToOptional(),
				ActorId = line.Kind == EntryKind.Financial ? null : line.ActorId?.ToOptional(),
				InvoiceIdentifier = string.IsNullOrWhiteSpace(line.InvoiceIdentifier) ? null : line.InvoiceIdentifier.Trim().ToOptional(),
				DueDate = line.DueDate?.ToOptional(),
				RequisitionNumber = string.IsNullOrWhiteSpace(line.RequisitionNumber) ? null : line.RequisitionNumber.Trim().ToOptional(),
				AlternativeAppendixNumber = string.IsNullOrWhiteSpace(line.AlternativeAppendixNumber) ? null : line.AlternativeAppendixNumber.Trim().ToOptional(),
				PlannedSettlements = line.Settlements.Count == 0 ? null : PlannedSettlements(line),
				Currency = line.CurrencyId is null ? null : Currency(line),
			})).UnwrapValue();
		});
	}

	/// <summary>
	/// Changes a saved entry. An unsaved line throws. AppendixNo and AccountId are left out when
	/// null, but the contra account, VAT type, actor, invoice, due date, requisition and
	/// alternative appendix always carry an Optional, even when its value is null. Planned
	/// settlements are always sent, even as an empty list.
	/// </summary>
	public async Task UpdateAsync(DraftLine line)
	{
		EntryOperationResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftEntryApiServiceAsyncClient>().UpdateDraftEntryAsync(new UpdateDraftEntryCommand
			{
				EntityId = line.Id ?? throw new InvalidOperationException("A line not saved yet is created, not changed."),
				AppendixNo = line.AppendixNo?.ToOptional(),
				AccountId = line.AccountId?.ToOptional(),
				ContraAccountId = new Optional<int?> { Value = line.ContraAccountId },
				ContraEntryTypeKind = new Optional<EntryKind?> { Value = line.ContraAccountId is null ? null : EntryKind.Financial },
				Amount = line.Amount.ToOptional(),
				Description = line.Description.Trim().ToOptional(),
				FinancialDate = line.Date.ToOptional(),
				VatTypeId = new Optional<int?> { Value = line.VatTypeId },
				EntryTypeKind = line.Kind.ToOptional(),
				ActorId = new Optional<int?> { Value = line.Kind == EntryKind.Financial ? null : line.ActorId },
				InvoiceIdentifier = new Optional<string?> { Value = string.IsNullOrWhiteSpace(line.InvoiceIdentifier) ? null : line.InvoiceIdentifier.Trim() },
				DueDate = new Optional<DateTimeOffset?> { Value = line.DueDate },
				RequisitionNumber = new Optional<string?> { Value = string.IsNullOrWhiteSpace(line.RequisitionNumber) ? null : line.RequisitionNumber.Trim() },
				AlternativeAppendixNumber = new Optional<string?> { Value = string.IsNullOrWhiteSpace(line.AlternativeAppendixNumber) ? null : line.AlternativeAppendixNumber.Trim() },
				PlannedSettlements = PlannedSettlements(line),
				OrganizationalUnitId = (line.OrganizationalUnitId ?? access.OrganizationalUnitId).ToOptional(),
				// Only when the row's currency or rate was touched.
				Currency = line.CurrencyChanged ? Currency(line) : null,
			})).UnwrapValue())!;
		// Only a permission failure is turned into an exception. Every other result code returns
		// normally.
		if (result.ResultCode == EntryOperationResultCode.InsufficientPermissions)
			throw new InvalidOperationException(Texts.L("Du har ikke lov til at rette posteringen"));
		// The flag is cleared only after the update has gone through. A failed call leaves it set,
		// so the next update sends the currency again.
		line.CurrencyChanged = false;
	}

	public async Task RemoveAsync(int lineId)
	{
		// Only the permission result code is checked. Any other code returns without an error.
		EntryOperationResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftEntryApiServiceAsyncClient>().RemoveDraftEntryAsync(new RemoveDraftEntryCommand
			{
				EntryId = lineId,
			})).UnwrapValue())!;
		if (result.ResultCode == EntryOperationResultCode.InsufficientPermissions)
			throw new InvalidOperationException(Texts.L("Du har ikke lov til at slette posteringen"));
	}

	/// Releases Sapera's editing lock on an entry.
	public async Task UnlockAsync(int lineId)
	{
		// The unlock result is unwrapped but not inspected, so only a failing call surfaces as an
		// error.
		await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftEntryApiServiceAsyncClient>().UnlockDraftEntryEditingAsync(new UnlockDraftEntryEditingCommand
			{
				EntryId = lineId,
			})).UnwrapValue());
	}

	public async Task<int> NextAppendixAsync(int draftId)
	{
		// Asks the service for the next free appendix number in the draft's number series.
		NextAccountingAppendixNumberResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().GetNextAppendixNumberAsync(new GetNextAppendixNumberRequest
			{
				DraftId = draftId,
			})).UnwrapValue())!;
		// Any code other than Success is reported as a used-up number series.
		if (result.ResultCode != NextAccountingAppendixNumberResultCode.Success)
			throw new InvalidOperationException(Texts.L("Kladdens bilagsnummerserie er brugt op"));
		// Reached only when the result code was Success, so the number comes from a successful
		// answer.
		return result.NextAppendixNumber;
	}

	/// The draft appendix's current total.
	public async Task<decimal> AppendixSumAsync(int draftId, int appendixNo)
	{
		// The total is read from the service each time and is not cached, so it reflects the
		// entries already saved.
		GetAppendixSumAmountResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IAppendixApiServiceAsyncClient>().GetAppendixSumAmountAsync(new GetAppendixSumAmountRequest
			{
				DraftId = draftId, AppendixNo = appendixNo,
			})).UnwrapValue())!;
		return result.Amount;
	}

	/// Sapera's whole-draft validation. The command answers with a requisition, which is worked through until it reports
	/// its results or gives up.
	public async Task<IReadOnlyList<AppendixProblem>> ValidateAsync(int draftId, CancellationToken cancellation = default)
	{
		// The command only starts a validation run. Its answer carries the requisition id that the
		// loop below polls.
		ValidateDraftForBookingResult requisition = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().ValidateDraftForBookingAsync(new ValidateDraftForBookingCommand
			{
				DraftId = draftId,
			})).UnwrapValue())!;

		// The deadline and the one-second delay both use the injected TimeProvider, so a replaced
		// time source controls how long the loop waits.
		DateTimeOffset stop = time.GetUtcNow() + RequisitionTimeout;
		while (time.GetUtcNow() < stop)
		{
			// The answer is unwrapped twice, once for the response and once for the result inside
			// it. The null-forgiving operators assume both are present.
			DraftValidationRequisitionResult state = await access.Session.CallAsync(async clients =>
				(await clients.Resolve<IDraftApiServiceAsyncClient>().GetDraftValidationResultByRequisitionAsync(
					new GetDraftValidationResultByRequisitionRequest { RequisitionId = requisition.RequisitionId })).UnwrapValue()!.UnwrapValue()!);

			switch (state.RequisitionState)
			{
				case DraftValidationRequisitionStateKind.Success:
					// A finished run without a validation result counts as no problems.
					return Problems(state.ValidationResult?.AppendixResults ?? []);
				case DraftValidationRequisitionStateKind.Failed:
				case DraftValidationRequisitionStateKind.Obsolete:
					// The service's error text is shown when present. Otherwise the state's name,
					// Failed or Obsolete, is shown.
					throw new InvalidOperationException(Texts.LF("Sapera kunne ikke validere kladden: {0}", state.Error ?? state.RequisitionState.ToString()));
				case DraftValidationRequisitionStateKind.InProgress:
					// Cancellation is observed only during this wait. A canceled token ends the
					// loop with an exception here, not during a remote call.
					await Task.Delay(TimeSpan.FromSeconds(1), time, cancellation);
					break;
				default:
					throw ExhaustiveMatching.ExhaustiveMatch.Failed(state.RequisitionState);
			}
		}
		// Reached when the deadline passes while the run is still in progress. The run itself is
		// not stopped.
		throw new TimeoutException(Texts.L("Sapera validerer stadig kladden. Prøv igen om lidt."));
	}

	public async Task<BookingOutcome> BookAsync(int draftId, CancellationToken cancellation = default)
	{
		// Starting can either begin a new booking run or point to one that is already pending for
		// the draft.
		StartDraftBookingResult started = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().StartDraftBookingAsync(new StartDraftBookingCommand
			{
				DraftId = draftId,
			})).UnwrapValue())!;
		// A new run's id is preferred over a pending one. If the service returns neither, booking
		// cannot be followed, and the method throws.
		int requisitionId = started.StartedRequisitionId ?? started.PendingRequisitionId
			?? throw new InvalidOperationException(Texts.L("Sapera startede ikke bogføringen"));

		DateTimeOffset stop = time.GetUtcNow() + RequisitionTimeout;
		while (time.GetUtcNow() < stop)
		{
			DraftEntriesBookingRequisition state = await access.Session.CallAsync(async clients =>
				(await clients.Resolve<IDraftApiServiceAsyncClient>().GetDraftEntriesBookingRequisitionAsync(
					new GetDraftEntriesBookingRequisitionRequest { RequisitionId = requisitionId })).UnwrapValue()!.UnwrapValue()!);

			switch (state.State)
			{
				case DraftEntriesBookingRequisitionStateKind.Success:
					BookDraftEntriesResult? booked = state.BookingResult;
					// A success without a booking result counts as a successful booking with no problems.
					return new BookingOutcome(booked?.ResultCode ?? BookDraftEntriesResultCode.Success, booked?.BookingOperationId,
						Problems(booked?.AppendixResults ?? []), started.Code == StartDraftBookingResultCode.PendingRequisitionExists);
				case DraftEntriesBookingRequisitionStateKind.Failed:
				case DraftEntriesBookingRequisitionStateKind.Obsolete:
					throw new InvalidOperationException(Texts.LF("Sapera kunne ikke bogføre kladden: {0}", state.Error ?? state.State.ToString()));
				case DraftEntriesBookingRequisitionStateKind.InProgress:
					await Task.Delay(TimeSpan.FromSeconds(1), time, cancellation);
					break;
				default:
					throw ExhaustiveMatching.ExhaustiveMatch.Failed(state.State);
			}
		}
		// The booking may still finish on the service after this timeout. The message tells the
		// user to look at the draft again.
		throw new TimeoutException(Texts.L("Sapera bogfører stadig kladden. Se kladden igen om lidt."));
	}

	/// Books the listed appendices of the draft through Sapera's own routine (BookDraftEntriesForAppendixes).
	/// Sapera answers the same way as for a whole draft.
	public async Task<BookingOutcome> BookAppendicesAsync(int draftId, IReadOnlyList<int> appendixNumbers)
	{
		// This booking answers directly, so there is no requisition to poll and no deadline. The
		// last BookingOutcome argument is always false.
		BookDraftEntriesResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IAppendixApiServiceAsyncClient>().BookDraftEntriesForAppendixesAsync(new BookDraftEntriesForAppendixesCommand
			{
				DraftId = draftId,
				AppendixNumbers = appendixNumbers.ToList(),
			})).UnwrapValue())!;
		// Failed appendixes are turned into problems by the same mapping used for whole-draft
		// booking.
		return new BookingOutcome(result.ResultCode, result.BookingOperationId, Problems(result.AppendixResults ?? []), false);
	}

	/// The draft's movements per account, with the accounts' names where known.
	public async Task<IReadOnlyList<AccountMovementRow>> MovementsAsync(int draftId, bool allAccounts)
	{
		// Asks for per-account movements of the draft, not split by actor. The allAccounts flag is
		// passed through to the service unchanged.
		GetAccountsMovementsResult result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<IDraftApiServiceAsyncClient>().GetAccountsMovementsAsync(new GetAccountsMovementsRequest
			{
				DraftId = draftId, AllAccounts = allAccounts, GroupByActors = false,
			})).UnwrapValue())!;

		// Uses the per-unit account cache to fill in names. A movement whose account number
		// matches no account gets a null name.
		IReadOnlyList<LedgerAccount> accounts = await AccountsAsync();
		return result.Movements
			.Select(it => new AccountMovementRow(it.AccountNumber,
				accounts.FirstOrDefault(account => account.Number == it.AccountNumber)?.Name,
				it.PrimoAmount, it.MovementsAmount, it.UltimoAmount))
			.OrderBy(it => it.AccountNumber)
			.ToList();
	}

	/// One Sapera validation code, translated; a code without a text answers by its own name.
	public static string CodeText(ValidateAppendixByDateResultCode code) => Texts.L(code switch
	{
		ValidateAppendixByDateResultCode.Success => Texts.K("Gyldig"),
		ValidateAppendixByDateResultCode.AlreadyBooked => Texts.K("Allerede bogført"),
		ValidateAppendixByDateResultCode.AmountDifference => Texts.K("Beløb difference"),
		ValidateAppendixByDateResultCode.InvalidWithAccountingPeriod => Texts.K("Posteringer tilhører ikke den aktuelle finansielle periode"),
		ValidateAppendixByDateResultCode.InvalidWithFinancialSetup => Texts.K("Posteringerne er ikke gyldige iht. finansopsætning"),
		ValidateAppendixByDateResultCode.AccountingPeriodPartIsClosed => Texts.K("Finansdato tilhører en lukket periode"),
		ValidateAppendixByDateResultCode.AmountIsEmpty => Texts.K("Både debet og kredit beløb kan ikke udfyldes på en gang"),
		ValidateAppendixByDateResultCode.InvalidActor => Texts.K("Aktør og posteringstype stemmer ikke"),
		ValidateAppendixByDateResultCode.BookingOnAccountIsNotAllowed => Texts.K("Bogføring på konto er ikke tilladt"),
		ValidateAppendixByDateResultCode.BookingNonZeroValueOnAccountIsNotAllowed => Texts.K("Bogføring på kontoen er ikke tilladt, hvis bilagssummen er forskellig fra 0."),
		ValidateAppendixByDateResultCode.OrganizationalUnitIsEmpty => Texts.K("Org. enhed er ikke angivet"),
		ValidateAppendixByDateResultCode.ManualEntriesDisallowedForAccount => Texts.K("Manuelle posteringer er ikke tilladt for konto"),
		ValidateAppendixByDateResultCode.ManualEntriesDisallowedForContraAccount => Texts.K("Manuelle posteringer er ikke tilladt for modkonto"),
		ValidateAppendixByDateResultCode.ActorRequiredForAccount => Texts.K("Kunde/leverandør er påkrævet for konto"),
		ValidateAppendixByDateResultCode.ActorRequiredForContraAccount => Texts.K("Kunde/leverandør er påkrævet for modkonto"),
		ValidateAppendixByDateResultCode.AccountNotDefined => Texts.K("Konto er ikke defineret"),
		ValidateAppendixByDateResultCode.OrganizationalUnitNotDefined => Texts.K("Organisatorisk enhed er ikke defineret"),
		ValidateAppendixByDateResultCode.ActorDebtorAccountNotUsed => Texts.K("Debitor-konto for handling anvendes ikke"),
		ValidateAppendixByDateResultCode.ActorCreditorAccountNotUsed => Texts.K("Kreditor-konto for handling anvendes ikke"),
		ValidateAppendixByDateResultCode.ActorNotDefined => Texts.K("Kunde/leverandør er ikke defineret"),
		ValidateAppendixByDateResultCode.ContraAccountNotDefined => Texts.K("Modkonto er ikke defineret"),
		_ => code.ToString(),
	});

	/// The VAT included in an amount at the code's rate, reduced by its deduction rate when it has one. Null when the
	/// code has no rate.
	public static decimal? VatAmount(decimal amount, VatCode? vat)
	{
		// A missing code or a rate of 0 or less gives null, so amounts on zero-rate codes show no
		// VAT.
		if (vat is not { Rate: > 0 } rate)
			return null;
		// The amount is treated as VAT-inclusive. At a 25 percent rate, 125 gives 125 / 125 × 25 =
		// 25.00, and -125 also gives 25.00 because the sign is dropped. Rounding to two decimals
		// uses away-from-zero.
		decimal tax = Math.Abs(Math.Round(amount / (100 + rate.Rate) * rate.Rate, 2, MidpointRounding.AwayFromZero));
		// The deduction rate is a percentage of the VAT. With 50, the 25.00 above becomes 12.50,
		// rounded again to two decimals.
		return rate.DeductionRate is { } deduction
			? Math.Round(tax * deduction / 100, 2, MidpointRounding.AwayFromZero) : tax;
	}

	/// Errors Sapera reports on failed appendixes.
	private static IReadOnlyList<AppendixProblem> Problems(IReadOnlyList<ValidateAppendixResult> results)
		=> results.Where(it => !it.IsSuccess).SelectMany<ValidateAppendixResult, AppendixProblem>(it =>
			it.ByDateResults.Count != 0
				? it.ByDateResults.Where(result => result.ResultCode != ValidateAppendixByDateResultCode.Success)
					.Select(result => new AppendixProblem(it.AppendixNo, result.DraftEntry?.DraftEntryId,
						result.FinancialDate, result.ResultCode == ValidateAppendixByDateResultCode.AmountDifference
							? $"{CodeText(result.ResultCode)}: {result.AmountDifference:N2}"
							: CodeText(result.ResultCode)) { IsClosedPeriod = result.ResultCode == ValidateAppendixByDateResultCode.AccountingPeriodPartIsClosed })
				: [new AppendixProblem(it.AppendixNo, null, null, Texts.L("Bilaget er ikke gyldigt"))])
		.ToList();

	/// The line's currency and rate, as the optional the entry commands take.
	private static Optional<CurrencyEntryInfo> Currency(DraftLine line) =>
		new CurrencyEntryInfo { CurrencyId = line.CurrencyId, CurrencyRate = line.CurrencyId is null ? null : line.CurrencyRate }.ToOptional();

	/// The line's planned settlements, as the optional the entry commands take.
	private static Optional<IList<DraftEntryPlannedSettlementSource>> PlannedSettlements(DraftLine line) =>
		line.Settlements.Select(it => new DraftEntryPlannedSettlementSource { EntryId = it.ReferenceEntryId, Amount = it.Amount })
			.ToList().ToOptional<IList<DraftEntryPlannedSettlementSource>>();

	/// <summary>
	/// A positive amount becomes a debit and a negative one a positive credit, while zero leaves
	/// both empty. A missing entry type counts as financial, blank texts become null, system
	/// entries are never editable, and missing settlements become an empty list.
	/// </summary>
	private static DraftLine Line(DraftEntry it) => new()
	{
		Id = it.Id,
		AppendixNo = it.Appendix?.AppendixNo,
		Kind = it.EntryType?.Kind ?? EntryKind.Financial,
		Date = it.FinancialDate,
		AccountId = it.Account?.Id,
		ContraAccountId = it.ContraAccount?.Id,
		ActorId = it.ActorId,
		Debit = it.Amount > 0 ? it.Amount : null,
		Credit = it.Amount < 0 ? -it.Amount : null,
		Description = it.Description ?? "",
		VatTypeId = it.VatType?.Id,
		InvoiceIdentifier = string.IsNullOrWhiteSpace(it.InvoiceIdentifier) ? null : it.InvoiceIdentifier,
		DueDate = it.DueDate,
		RequisitionNumber = string.IsNullOrWhiteSpace(it.RequisitionNumber) ? null : it.RequisitionNumber,
		AlternativeAppendixNumber = string.IsNullOrWhiteSpace(it.AlternativeAppendixNumber) ? null : it.AlternativeAppendixNumber,
		CanEdit = it.CanBeEdited && !it.IsSystem,
		IsProtected = it.IsProtected,
		CanDelete = it.CanBeDeleted,
		Settlements = (it.PlannedSettlements ?? []).Select(settlement => (settlement.EntryId, settlement.Amount)).ToList(),
		OrganizationalUnitId = it.OrganizationalUnitId,
		CurrencyId = it.Currency?.CurrencyId,
		CurrencyRate = it.Currency?.CurrencyRate,
	};
}
