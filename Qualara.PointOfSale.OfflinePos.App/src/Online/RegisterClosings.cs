using Qualara.Core.Container;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;
using ICurrencyApiServiceAsyncClient = Qualara.Accounting.Web.ServiceClients.ICurrencyApiServiceAsyncClient;
using GetCurrenciesRequest = Qualara.Accounting.Web.ServiceClients.GetCurrenciesRequest;
using CashKind = Qualara.Accounting.Web.ServiceClients.CashKind;
using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;
using ISettingsApiServiceAsyncClient = Qualara.ApplicationBuilder.Web.ServiceClients.ISettingsApiServiceAsyncClient;
using GetSettingValuesOnlyRequest = Qualara.ApplicationBuilder.Web.ServiceClients.GetSettingValuesOnlyRequest;
using LevelId = Qualara.ApplicationBuilder.Web.ServiceClients.LevelId;

using System.Globalization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Closes the register's till against Sapera: starts a closing,
/// saves the count onto a draft settlement, performs it, and lists,
/// re-mails or discards settlements.</summary>
public sealed class RegisterClosings(
	RegisterAccess access, DeviceIdentity identity, SnapshotCatalog catalog)
{
	/// <summary>How long <see cref="WaitBookedAsync"/> waits for a settlement
	/// to leave its in-progress states.</summary>
	private static readonly TimeSpan BookingTimeout = TimeSpan.FromMinutes(3);

	/// <summary>The Sapera cash register this device is paired with.</summary>
	private int CashRegisterId =>
		identity.CashRegisterId
		?? throw new InvalidOperationException(
			Texts.L("Kassen er ikke parret med en kasse i Sapera."));

	/// <summary>Queried fresh at the time, never cached: the closing rules
	/// change on the server while the till runs.</summary>
	public async Task<ClosingStart> StartAsync() =>
		await access.Session.CallAsync(async clients =>
		{
			var settlements = clients.Resolve<ISettlementApiServiceAsyncClient>();

			bool hasUnsettled = (await settlements.GetIsUnsettledItemsExistsAsync(
				new GetIsUnsettledItemsExistsRequest { CashRegisterId = CashRegisterId }))
				.UnwrapValue();
			var precondition = (await settlements.GetSettlementPreconditionAsync(
					new GetSettlementPreconditionRequest { CashRegisterId = CashRegisterId }))
				.UnwrapValue()
				.UnwrapValue();

			// The closing rules are the store's settings under the
			// `Settlement` category, read for this organisational unit.
			var settingValues =
				(await clients.Resolve<ISettingsApiServiceAsyncClient>()
					.GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
					{
						CategorySystemName = "Settlement",
						SettingSystemNames =
						[
							"TotalCashCalculationKind", "FixedOpeningAmount",
							"DifferenceTresholdPercent",
						],
						LevelId = new LevelId
						{
							Id = access.OrganizationalUnitId,
							TypeSystemName = "OrganizationalUnit",
						},
					})).UnwrapValue();
			int? setting = settingValues
				.FirstOrDefault(it => it.SystemName == "TotalCashCalculationKind")
				?.IntValue;
			// A TotalCashCalculationKind that is missing or outside 1 to 3 falls back to 1, so the
			// cast below only ever sees a value the closing knows; for example, 0 or 7 both count
			// as 1.
			int kindValue = setting is >= 1 and <= 3
				? setting.Value : 1;
			var countKind = (ClosingCashCount)kindValue;
			setting = settingValues
				.FirstOrDefault(it => it.SystemName == "FixedOpeningAmount")
				?.IntValue;
			// A negative or missing FixedOpeningAmount means no fixed opening amount, so the
			// cashier enters the opening instead; 0 is kept as a real fixed amount of zero.
			decimal? fixedOpening = setting is >= 0 ? setting.Value : null;
			setting = settingValues
				.FirstOrDefault(it => it.SystemName == "DifferenceTresholdPercent")
				?.IntValue;
			// With no difference threshold set, the threshold is 0 rather than null.
			int threshold = setting.GetValueOrDefault();
			// The counting layout follows the default currency in Sapera,
			// keyed by id so the server reads each count as its cash type.
			var cashTypes =
				(await clients.Resolve<ICurrencyApiServiceAsyncClient>()
					.GetCurrenciesAsync(new GetCurrenciesRequest()))
				.UnwrapValues()
				.FirstOrDefault(it => it.IsDefault)
				?.CashTypes
				?? [];
			// With no opening condition in the precondition, the opening amount starts at 0.
			var closing = new ClosingModel(
				precondition.SettlementConditionInRegisterAtOpening
					?.AmountInRegisterAtOpening ?? 0,
				precondition.UnsettledCashAmount,
				precondition.TotalOutgoingExpensesAmount,
				countKind,
				fixedOpening,
				cashTypes
					.Where(it => it.IsEnabled)
					.OrderByDescending(it => it.Value)
					.Select(it => new ClosingCashType(
						it.Id,
						it.Value.ToString("N2", CultureInfo.GetCultureInfo("da-DK")),
						it.Value,
						it.Kind == CashKind.Coin))
					.ToList(),
				(precondition.SimplePaymentOptionInfos ?? [])
					.Where(it => it.IsEnabled)
					.Select(it => new ClosingPaymentLine(
						it.PaymentOptionSystemName, it.PaymentOptionDisplayName,
						it.ExpectedAmount))
					.ToList());
			return new ClosingStart(
				hasUnsettled,
				precondition.FromDate,
				precondition.ToDate,
				precondition.UnhandledSettlementDraftsCount,
				precondition.MissingCardIssuerNames?.ToList() ?? [],
				threshold,
				closing);
		});

	/// <summary>Saves the count onto the open settlement. Nothing is booked
	/// in Sapera yet.
	/// A <paramref name="settlementId"/> of null makes one first.</summary>
	public async Task<int> SaveAsync(
		int? settlementId, ClosingModel model, string comment) =>
		await access.Session.CallAsync(async clients =>
		{
			var settlements = clients.Resolve<ISettlementApiServiceAsyncClient>();
			// No id means no settlement exists yet, so one is created with the count and its new
			// id is returned; only the update path checks a result code.
			if (settlementId is null)
			{
				return (await settlements.CreateSettlementAsync(
					new CreateSettlementCommand
					{
						CashRegisterId = CashRegisterId,
						OperatorId = access.UserId
							?? throw new InvalidOperationException(
								Texts.L("Log ind for at lave en kasseopgørelse.")),
						OperatorName = access.UserName ?? "",
						Description = comment ?? "",
						UserData = UserData(model),
					}))
					.UnwrapValue();
			}
			var result = (await settlements.UpdateSettlementAsync(
					new UpdateSettlementCommand
					{
						SettlementId = settlementId.Value,
						UserData = UserData(model),
						Description = new Optional<string> { Value = comment },
						UpdateSettlementDate = Optional.ToOptional(true),
					}))
				.UnwrapValue();
			// A settlement that is no longer a draft cannot take the count.
			if (result.ResultCode != UpdateSettlementResultCode.Success)
			{
				throw new InvalidOperationException(Texts.L(
					"Kasseopgørelsen er ikke længere en kladde i Sapera."));
			}
			return settlementId.Value;
		});

	/// <summary>Performs the settlement in Sapera. Returns a message when
	/// Sapera refuses, null when it was performed.</summary>
	public async Task<string?> PerformAsync(int settlementId)
	{
		var result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ISettlementApiServiceAsyncClient>()
				.PerformSettlementAsync(new PerformSettlementCommand
				{
					SettlementId = settlementId,
				})).UnwrapValue());
		// A result code this switch does not know throws instead of being read as success.
		return result.ResultCode switch
		{
			PerformSettlementResultCode.Success => null,
			PerformSettlementResultCode.AgentProfileNotConnected =>
				Texts.L("Sapera kræver kassens agent forbundet."),
			PerformSettlementResultCode.IncorrectSettlementState =>
				Texts.L("Kasseopgørelsen er ikke længere en kladde i Sapera."),
			PerformSettlementResultCode.ProblemSalesExists =>
				Texts.L(
					"Der er salg i perioden, som ikke er afsluttet (kladder eller betalte, ikke afsluttede salg). Afslut dem først."),
			PerformSettlementResultCode.OtherSettlementDraftsExistsForPeriod =>
				Texts.L(
					"Der er en anden kasseopgørelse som kladde for perioden. Kassér den eller gør den færdig i Sapera først."),
			_ => throw ExhaustiveMatch.Failed(result.ResultCode),
		};
	}

	/// <summary>Records the card reader's status text on the settlement.</summary>
	public async Task AddTerminalStatusAsync(
		int settlementId, string statusText) =>
		await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ICardReaderApiServiceAsyncClient>()
				.AddSettlementCardReaderStatusEntryAsync(
					new AddSettlementCardReaderStatusEntryCommand
					{
						SettlementId = settlementId,
						StatusText = statusText,
					}))
				.UnwrapValue());

	public async Task<Settlement> GetAsync(int settlementId) =>
		await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ISettlementApiServiceAsyncClient>()
					.GetSettlementAsync(new GetSettlementRequest { Id = settlementId }))
				.UnwrapValue()
				.UnwrapValue());

	/// <summary>Waits out the booking, so the result is the settlement's
	/// resulting state and not the place it sat when the call came back.
	/// Ends once the settlement leaves its in-progress states, or when the
	/// wait runs out.</summary>
	public async Task<Settlement> WaitBookedAsync(
		int settlementId, CancellationToken cancel = default)
	{
		// UTC is used for the deadline so a local clock change does not stretch or cut the wait.
		var until = DateTime.UtcNow + BookingTimeout;
		while (true)
		{
			var settlement = await GetAsync(settlementId);
			// Draft is treated as in progress as well, so a settlement still sitting as a draft
			// after the perform call keeps being polled until it moves on or the three minutes run
			// out.
			if (settlement.State is not (SettlementState.Draft
					or SettlementState.ReadyForProcessing
					or SettlementState.AppendicesCreated
					or SettlementState.AppendixesSent)
				|| DateTime.UtcNow > until)
			{
				return settlement;
			}
			// Polls every two seconds; cancelling the token ends the wait by throwing from the
			// delay, not by returning a settlement.
			await Task.Delay(TimeSpan.FromSeconds(2), cancel);
		}
	}

	/// <summary>The register's latest settlements, newest first.</summary>
	public async Task<IReadOnlyList<ClosingRow>> ListAsync(int count = 50) =>
		await access.Session.CallAsync(async clients =>
		{
			var page = (await clients.Resolve<ISettlementApiServiceAsyncClient>()
					.GetSettlementsPageAsync(new GetSettlementsPageRequest
					{
						Offset = 0,
						Count = count,
						CashRegisterIds = Optional.ToOptional<IList<int>>([CashRegisterId]),
						ExcludeStates = Optional.ToOptional<IList<SettlementState>>([
							SettlementState.Discarded,
						]),
					}))
				.UnwrapValue().Entries;
			// The list is sorted again by settlement date, so the order is newest first whatever
			// order the page came in; discarded settlements are left out by the request.
			return (IReadOnlyList<ClosingRow>)page
				.Select(it => it.Settlement)
				.OrderByDescending(it => it.SettlementDate)
				.Select(it => new ClosingRow(
					it.Id, it.Identifier, it.SettlementDate,
					it.OperatorName, it.TotalCashAmount,
					it.DifferenceCashAmount, it.State)
				{
					Opening = it.CashAmountAtOpening,
					Expected = it.ExpectedCashAmount,
					TransferToBank = it.TransferToBankCashAmount,
					// The cashier's note, kept with the rest of the numbers so a
					// reprint of the settlement carries it.
					Comment = string.IsNullOrWhiteSpace(it.Description)
						? null
						: it.Description,
				})
				.ToList();
		});

	/// <summary>Asks Sapera to send the settlement mail again. Returns a
	/// message when it was not sent.</summary>
	public async Task<string?> ResendEmailAsync(int settlementId)
	{
		var result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ISettlementApiServiceAsyncClient>()
					.SendSettlementReportEmailAsync(new SendSettlementReportEmailCommand
					{
						SettlementId = settlementId,
					}))
				.UnwrapValue());
		return result.Code switch
		{
			SendSettlementReportEmailResultCode.Success => null,
			SendSettlementReportEmailResultCode.SettingError =>
				Texts.L(
					"Butikkens opsætning af mail for kasseopgørelser mangler (modtager, afsender, emne eller tekst)."),
			SendSettlementReportEmailResultCode.NotAllowed =>
				Texts.L(
					"Du har ikke lov til at sende kasseopgørelsen."),
			SendSettlementReportEmailResultCode.EmailSendError =>
				Texts.LF("Mailen kunne ikke sendes: {0}",
					result.ErrorMessage),
			SendSettlementReportEmailResultCode.ReportNotFound =>
				Texts.L(
					"Sapera fandt ikke rapporten for kasseopgørelser."),
			_ => throw ExhaustiveMatch.Failed(result.Code),
		};
	}

	/// <summary>Discards a draft settlement.</summary>
	public async Task DiscardAsync(int settlementId)
	{
		var result = await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ISettlementApiServiceAsyncClient>()
					.DiscardSettlementAsync(new DiscardSettlementCommand
					{
						SettlementId = settlementId,
					}))
				.UnwrapValue());
		// Any result other than success is reported as the settlement not being a draft.
		if (result != DiscardSettlementResultCode.Success)
		{
			throw new InvalidOperationException(Texts.L(
				"Kun en kladde kan kasseres."));
		}
	}

	/// <summary>The count travels in the settlement's own user data, so
	/// Sapera shows exactly what the cashier counted.</summary>
	private SettlementUserData UserData(ClosingModel model)
	{
		var cashOption = catalog.LoadScreenConfiguration().PaymentOptions
			.FirstOrDefault(it => it.Type == PaymentOptionType.Cash);
		var data = new SettlementUserData
		{
			CashAmountAtOpening = model.OpeningCash,
			TransferToBankCashAmount = model.TransferToBank,
			TotalCashCalculationKind = (SettlementTotalCashCalculationKind)model.CashCount,
			SimplePaymentSummaryModels =
				Optional.ToOptional<IReadOnlyList<SimplePaymentSummaryModel>>(
					model.PaymentLines
						.Select(it => new SimplePaymentSummaryModel
						{
							PaymentOptionSystemName = it.SystemName,
							PaymentOptionDisplayName = it.Name,
							CountedAmount = it.Counted.GetValueOrDefault(),
						})
						.ToList()),
		};
		// The manual total is only sent when the model uses it; an unset manual total is sent as
		// 0.
		if (model.UsesManualTotal)
		{
			data.ManualTotalCashAmount =
				Optional.ToOptional(model.ManualTotal.GetValueOrDefault());
		}
		// Denomination counts are only sent when the model allows counting notes.
		if (model.CanCountNotes)
		{
			data.CashPaymentSummaryModels =
				Optional.ToOptional<IReadOnlyList<CashPaymentSummaryModel>>(
					[
						new CashPaymentSummaryModel
						{
							// If the till's screen configuration has no cash payment option, the
							// fallback names keep the cash summary labelled instead of leaving it
							// empty.
							PaymentOptionSystemName =
								cashOption?.SystemName ?? "Cash",
							PaymentOptionDisplayName =
								cashOption?.DisplayName ?? Texts.L("Kontant"),
							SummaryItems =
								Optional.ToOptional<IReadOnlyList<CashPaymentSummaryItemModel>>(
									model.CashTypes
										.Where(it =>
											model.Counts.GetValueOrDefault(
												it.Id) > 0)
										.Select(it => new CashPaymentSummaryItemModel
										{
											CashTypeId = it.Id,
											CashTypeDisplayName = it.Name,
											Quantity = model.Counts[it.Id],
											Value = it.Value,
											CashKind =
												it.IsCoin
													? PosCashKind.Coin
													: PosCashKind.Banknote,
										})
										.ToList()),
						},
					]);
		}
		return data;
	}
}
