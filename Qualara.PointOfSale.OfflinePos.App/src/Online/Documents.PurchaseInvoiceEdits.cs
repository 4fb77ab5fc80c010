using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using ExhaustiveMatching;
using BankPaymentKind = Qualara.Financial.Web.ServiceClients.BankPaymentKind;
using FikNumber = Qualara.Financial.Web.ServiceClients.FikNumber;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Documents
{
	public async Task SetPurchaseInvoiceLineVatAsync(int invoiceId, DocumentLine line, VatOption? vat)
	{
		var data = line.FinancialData;

		// Lines without financial data are left untouched.
		if (data == null)
		{
			return;
		}

		var rate = vat?.Rate;

		// When no VAT option is given, the rate comes from the line's stock account; if the
		// account or its VAT type is missing, the rate stays null.
		if (vat is null)
		{
			// Without a chosen VAT option, the rate is the one of the stock account.
			rate = (await access.Session.CallAsync(async clients => (await clients
				.Resolve<IFinancialAccountApiServiceAsyncClient>()
				.GetFinancialAccountByNumberAsync(new GetFinancialAccountByNumberRequest
				{
					Number = data.StockAccountNumber,
					OrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
				})).UnwrapValue().GetValueOrDefault(), nameof(SetPurchaseInvoiceLineVatAsync)))?.VatType?.Rate;
		}

		await UpdatePurchaseInvoiceAsync(invoiceId, new ChangePurchaseInvoiceItemModelUpdate
		{
			ItemId = line.Id,
			FinancialData = new PurchaseInvoiceItemFinancialData
				{
					StockAccountNumber = data.StockAccountNumber,
					AdditionStockAccountNumber = data.AdditionStockAccountNumber,
					SubtractionStockAccountNumber = data.SubtractionStockAccountNumber,
					CostOfSalesAccountNumber = data.CostOfSalesAccountNumber,
					UsedAdditionStockAccountNumber = data.UsedAdditionStockAccountNumber,
					UsedSubtractionStockAccountNumber = data.UsedSubtractionStockAccountNumber,
					UsedCostOfSalesAccountNumber = data.UsedCostOfSalesAccountNumber,
					VatTypeId = data.VatTypeId,
					CustomVatTypeId = vat?.Id,
					VatRate = rate
				}.ToOptional(),
			IsFinancialDataChangedManually = true.ToOptional(),
			IsExemptVat = vat is not null ? false.ToOptional() : null
		});
	}

	/// <summary>
	/// The currency a supplier prefers to be paid in, or null when the supplier has no preference
	/// or prefers the default currency.
	/// </summary>
	private static async Task<int?> SupplierCurrencyAsync(IAppContainer clients, int supplierId, int organizationalUnitId)
	{
		int currency;

		if ((await clients.Resolve<ICreditorCategoryApiServiceAsyncClient>()
				.GetActorCreditorPreferencesAsync(new GetActorCreditorPreferencesRequest
				{
					ActorId = supplierId,
					OrganizationalUnitId = organizationalUnitId.ToOptional()
				})).UnwrapValue().GetValueOrDefault()?.CurrencyId is { } chosen)
		{
			currency = chosen;
		}
		else
		{
			return null;
		}

		// Null when the supplier's currency is the default one, so a default-currency preference
		// counts as no preference; any other currency id is returned as is.
		return !(await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest())).UnwrapValues().Any(it
				=> it.Id == currency && it.IsDefault)
			? currency
			: null;
	}

	/// <summary>
	/// The exchange rate of the currency on the given day, or null when Sapera has none.
	/// </summary>
	private static async Task<decimal?> RateAsync(IAppContainer clients, int currencyId, DateTimeOffset day)
	{
		var exchangeRate = (await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>()
			.GetExchangeRateForDateAsync(new GetExchangeRateForDateRequest
			{
				Date = day, // the date as the invoice has it
				ForeignCurrencyId = currencyId
			})).UnwrapValue();

		// A failed lookup gives null, not an exception.
		return exchangeRate.IsSuccess() ? exchangeRate.UnwrapValue().Rate : null;
	}

	/// <summary>
	/// Saves what the purchase invoice page edits of the head of the invoice: the supplier's reference, its dates,
	/// the expected total, the payment, the currency rate and the charges. Only what differs from before is saved.
	///
	/// Returns the invoices with the same reference from the same supplier (the
	/// page tells the operator about them).
	/// </summary>
	public async Task<IReadOnlyList<string>> SavePurchaseInvoiceHeadAsync(int invoiceId, PurchaseInvoiceHead before, PurchaseInvoiceHead after)
	{
		// Blank references count as null and others are trimmed, so "  A1 " and "A1" count as
		// unchanged.
		var reference = string.IsNullOrWhiteSpace(after.SupplierReference) ? null : after.SupplierReference.Trim();
		var change = new ChangePurchaseInvoiceModelUpdate();

		if (reference != (string.IsNullOrWhiteSpace(before.SupplierReference) ? null : before.SupplierReference.Trim()))
		{
			change.SupplierReference = new Optional<string?> { Value = reference };
		}

		if (after.InvoiceDate != before.InvoiceDate)
		{
			change.InvoiceDate = new Optional<DateTimeOffset?> { Value = after.InvoiceDate };
		}

		if (after.PaymentDate != before.PaymentDate)
		{
			change.PaymentDate = new Optional<DateTimeOffset?> { Value = after.PaymentDate };
		}

		if (after.ExpectedTotal != before.ExpectedTotal)
		{
			change.ExpectedTotal = after.ExpectedTotal.ToOptional();
		}

		// How the invoice is to be paid, saved together with the rest of the page.
		var separatePayment = !after.SamePayment(before);
		if (separatePayment)
		{
			SetPayment(change, after);
		}

		// An update is sent only if at least one field was set, so an unchanged page makes no call
		// here.
		if (change.SupplierReference is not null || change.InvoiceDate is not null || change.PaymentDate is not null || change.ExpectedTotal is not null
		    || separatePayment)
		{
			await UpdatePurchaseInvoiceAsync(invoiceId, change);
		}

		// The rate is looked up again only when the invoice date changed or no rate was stored
		// yet, and only for callers with detail access and an invoice that has a currency.
		if (before.Access.Details && after.CurrencyId is { } currencyId && (change.InvoiceDate is not null || before.CurrencyRate is null))
		{
			DateTimeOffset? day = after.InvoiceDate;
			// Without an invoice date the rate becomes null, and a rate stored before is then
			// cleared by the update below.
			var rate = day is null ? null : await access.Session.CallAsync(clients => RateAsync(clients, currencyId, day.Value), nameof(SavePurchaseInvoiceHeadAsync));

			// The rate goes in its own update, after the head update, so the lookup uses a date
			// that is already saved.
			if (rate != before.CurrencyRate)
			{
				await UpdatePurchaseInvoiceAsync(invoiceId, new ChangePurchaseInvoiceCurrencyModelUpdate
				{
					Currency = new CurrencyInfo { CurrencyId = currencyId, Rate = rate } // its rate now
				});
			}
		}

		// A charge is sent when its amount differs from the charge of the same kind before, or
		// when that kind did not exist before; charges missing from after are never sent.
		foreach (var charge in (after.Charges ?? []).Where(it => (before.Charges ?? []).FirstOrDefault(was => was.Kind == it.Kind)?.Amount != it.Amount))
		{
			await UpdatePurchaseInvoiceAsync(invoiceId, ChargeUpdate(charge));
		}

		// The duplicate lookup excludes this invoice itself; an invoice without an identifier is
		// shown as "#" and its id, for example "#42".
		return before.Access.Details && reference is not null && after.SupplierId is { } supplierId
			? (await access.Session.CallAsync(async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
					.GetPurchaseInvoicesBySupplierReferenceAsync(new GetPurchaseInvoicesBySupplierReferenceRequest
					{
						SupplierActorId = supplierId,
						SupplierReference = reference,
						IdsToExclude = new List<int> { invoiceId }.ToOptional<IList<int>>()
					})).UnwrapValue(),
				nameof(SavePurchaseInvoiceHeadAsync))).Select(it => string.IsNullOrWhiteSpace(it.Identifier) ? $"#{it.Id}" : it.Identifier!).ToList()
			: [];
	}

	/// <summary>
	/// Sets the payment kind of the invoice and the numbers that belong to that kind.
	/// </summary>
	private static void SetPayment(ChangePurchaseInvoiceModelUpdate change, PurchaseInvoiceHead head)
	{
		change.PaymentKind = head.PaymentKind.ToOptional();

		switch (head.PaymentKind)
		{
			case BankPaymentKind.AccountNumber:
				// Blank numbers are not sent, so values already stored are kept instead of
				// cleared.
				if (TrimOrNull(head.BankRegistrationNumber) is { } registrationNumber)
				{
					change.BankRegistrationNumber = registrationNumber.ToOptional();
				}

				if (TrimOrNull(head.BankAccountNumber) is { } accountNumber)
				{
					change.BankAccountNumber = accountNumber.ToOptional();
				}

				break;
			// A Fik payment is sent only when both the code and the creditor number are present;
			// the payment id may be empty and is then sent as "".
			case BankPaymentKind.FIK when head.FikCode is { } code && TrimOrNull(head.FikCreditorNumber) is { } creditorNumber:
				change.FikNumber = new FikNumber
					{
						FikCode = code,
						CreditorNumber = creditorNumber,
						IdentificationNumber = TrimOrNull(head.FikPaymentId) ?? ""
					}.ToOptional();
				break;
			case BankPaymentKind.FIK:
			// Not filled in yet: leave it to Sapera.
			case BankPaymentKind.None:
			case BankPaymentKind.Cash:
			case BankPaymentKind.ManualBankPayment:
				break;
			case BankPaymentKind.Iban:
				if (TrimOrNull(head.Iban) is { } account)
				{
					// Spaces are removed, so "DK50 0040 0440" is sent as "DK50 0040 0440" without
					// spaces, as "DK5000400440".
					change.InternationalBankAccountNumber = account.Replace(" ", "", StringComparison.Ordinal).ToOptional();
				}

				if (TrimOrNull(head.Bic) is { } bic)
				{
					change.BankIdentifierCode = bic.ToOptional();
				}

				break;
			default:
				// Any payment kind not listed in this switch throws, so adding a kind requires a
				// case here.
				throw ExhaustiveMatch.Failed(head.PaymentKind);
		}
	}

	//// Serial numbers of the invoice's lines, all at once.

	/// <summary>
	/// Puts serial numbers on a line of the invoice, all that have been typed at once.
	/// </summary>
	public Task AddPurchaseInvoiceSerialsAsync(int invoiceId, int lineId, IReadOnlyList<string> serials) => UpdatePurchaseInvoiceAsync(
		invoiceId,
		new ChangePurchaseInvoiceItemModelUpdate
		{
			ItemId = lineId,
			InstanceDraftUpdates = serials
				.Select(serial => (IPurchaseProductInstanceDraftsModelUpdate)new AddPurchaseProductInstanceDraftModelUpdate
				{
					// Each serial gets its own new UniqueId; the list is sent as typed, and
					// duplicates are not removed.
					SerialNumber = serial.ToOptional(),
					UniqueId = Guid.NewGuid().ToOptional()
				})
				.ToList()
				.ToOptional<IList<IPurchaseProductInstanceDraftsModelUpdate>>()
		});

	/// <summary>A serial number already handed over, taken back off from the page.</summary>
	public Task RemovePurchaseInvoiceSerialAsync(int invoiceId, int lineId, int draftId)
		=> UpdatePurchaseInvoiceAsync(
			invoiceId,
			new ChangePurchaseInvoiceItemModelUpdate
			{
				ItemId = lineId,
				InstanceDraftUpdates = new List<IPurchaseProductInstanceDraftsModelUpdate>
				{
					new RemovePurchaseProductInstanceDraftModelUpdate { InstanceDraftId = draftId }
				}.ToOptional<IList<IPurchaseProductInstanceDraftsModelUpdate>>()
			});

	/// <summary>
	/// Creates a sales order in Sapera for the customer, with the customer's name, e-mail and phone, and returns its id.
	/// </summary>
	public async Task<int> CreateSalesOrderForCustomerAsync(int customerId, string name, string email, string phone)
	{
		return await access.Session.CallAsync(
			async clients =>
			{
				var result = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().CreateSalesOrderAsync(new CreateSalesOrderCommand
				{
					OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
					UniqueId = Guid.NewGuid().ToOptional(),
					ModelUpdates = new List<IModelUpdateContract<SalesOrder>>
					{
						new SetSalesOrderCustomerDataModelUpdate
						{
							Actor = new SalesActorDescriptor { ActorId = customerId, FullName = name }.ToOptional(),
							Email = new Optional<string?> { Value = string.IsNullOrWhiteSpace(email) ? null : email },
							Phone = new Optional<string?> { Value = string.IsNullOrWhiteSpace(phone) ? null : phone }
						}
					}
				})).UnwrapValue();

				// Any code other than Created throws, and so does a result that carries no order
				// reference.
				if (result.Code != CreateSalesOrderResultCode.Success)
				{
					throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke ordren: {0}", result.Code));
				}

				return (result.SalesOrder as SalesOrderReference)?.Id ?? throw new InvalidOperationException(Texts.LF("Sapera oprettede ikke ordren: {0}", result.Code));
			}, nameof(CreateSalesOrderForCustomerAsync));
	}

	/// <summary>
	/// Adds the product lines of an invoice to a sales order in Sapera, as one update.
	/// Returns the number of lines sent, and throws when the invoice has no product lines.
	/// </summary>
	public async Task<int> AddInvoiceLinesToOrderAsync(int salesOrderId, IReadOnlyList<DocumentLine> lines)
	{
		// Only lines with a positive product id and a positive quantity are sent, and the count of
		// these lines is what the method returns.
		var products = lines.Where(it => it.ProductId is > 0 && it.Quantity > 0).ToList();

		if (products.Count == 0)
		{
			throw new InvalidOperationException(Texts.L("Fakturaen har ingen produkter at lægge på en ordre."));
		}

		await access.Session.CallAsync(async clients =>
			(await clients.Resolve<ISalesOrderApiServiceAsyncClient>().AddProductsToSalesOrderAsync(new AddProductsToSalesOrderCommand
			{
				SalesOrderId = salesOrderId,
				Products = products.Select(it => new AddProductDescriptor
				{
					Product = new ProductDescriptorParameter
					{
						Kind = ProductDescriptorKind.Id,
						Id = it.ProductId!.Value.ToOptional()
					},
					VariantId = it.VariantId?.ToOptional(),
					Quantity = it.Quantity.ToOptional()
				}).ToList()
			})).UnwrapValue(), nameof(AddInvoiceLinesToOrderAsync));

		return products.Count;
	}

	/// <summary>
	/// Asks Sapera to process the purchase invoice, with or without accepting a duplicate.
	/// </summary>
	public Task<InvoiceProcessCheck?> ProcessPurchaseInvoiceAsync(int invoiceId, bool duplicateAccepted) =>
		CheckInvoiceForProcessingAsync(invoiceId, duplicateAccepted);

	/// <summary>
	/// Books the purchase invoice (IPurchaseInvoiceApiServiceAsyncClient.BookPurchaseInvoiceAsync),
	/// and waits up to a minute for Sapera to finish the accounting booking of it.
	/// </summary>
	public async Task<string> BookPurchaseInvoiceAsync(int invoiceId)
	{
		var invoice = await PurchaseInvoiceAsync(invoiceId);

		// The invoice date is checked before booking, so an invoice without a date is never sent
		// to booking.
		if (invoice.InvoiceDate is null)
		{
			throw new InvalidOperationException(Texts.L("Fakturadato er påkrævet."));
		}

		var result = await access.Session.CallAsync(
			async clients => (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
				.BookPurchaseInvoiceAsync(new BookPurchaseInvoiceCommand { PurchaseInvoiceId = invoiceId })).UnwrapValue(),
			nameof(BookPurchaseInvoiceAsync));

		if (!result.IsSuccess)
		{
			throw new InvalidOperationException(BookRefusal(result.ResultCode, result.ErrorMessage));
		}

		// Polls once a second, so the wait is about 60 seconds plus the time of the 60 invoice
		// fetches; after that the method returns a message instead of throwing.
		for (var tries = 0; tries < 60; tries++)
		{
			invoice = await PurchaseInvoiceAsync(invoiceId);

			// Checked before the state, so an accounting error is reported at once even if the
			// invoice also reached a completed state.
			if (!string.IsNullOrWhiteSpace(invoice.AccountingBookingErrorMessage))
			{
				// Stock is posted, the bookkeeping was not.
				return Texts.LF("Købsfakturaen er bogført på lager, men ikke i regnskabet: {0}", invoice.AccountingBookingErrorMessage!);
			}

			// Only these three states with an appendix number count as finished; a completed state
			// without an appendix number keeps the loop polling.
			if (invoice.State is PurchaseInvoiceState.Booked or PurchaseInvoiceState.PaymentInProgress or PurchaseInvoiceState.Paid
			    && invoice.AccountingAppendixNumber is { } appendix)
			{
				return Texts.LF("Købsfaktura {0} er bogført (bilag {1}).", invoice.Identifier!, appendix);
			}

			await Task.Delay(TimeSpan.FromSeconds(1));
		}

		// Not done in time.
		return Texts.LF("Købsfaktura {0} bogføres - Sapera er ikke færdig endnu.", invoice.Identifier!);
	}
}
