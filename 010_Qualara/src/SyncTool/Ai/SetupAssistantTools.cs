/*
 * Runs setup health checks for the company behind the active session and reports each result as a
 * status item. Every public check opens a token scope from the session, reads data through service
 * clients resolved from the model controller, and turns it into items. The finance run loads the
 * account list once and shares it, an account resolver and the financial-account subset across its
 * checks. The store run takes stores from the representatives of the organizational units. A
 * report counts items whose status is "ok" and treats every other status as not ok; the checks
 * shown only read data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Tokens;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
	public sealed partial class SetupAssistantTools : ISetupAssistantTools
	{
		/// <summary>
		/// Supplies both the active session (token, unit id and name) and the service clients, so
		/// every check depends on a session being active.
		/// </summary>
		private readonly ModelController _modelController;

		// The Sapera media/batch connection given by the operator during this session.
		private string _saperaConnection;
		private SetupChangeProposal _pendingTemplateFix;
		private const string TemplateCompany = "Fabrikam Holding";
		private const string InternalTransferActorNumber = "962330000";
		// The crbase setting group InvoiceCategory:
		// InvoicePaymentIdentifierBehaviourSetting 1 = based on customer,
		// 2 = based on invoice.
		private const string InvoiceSettings = "InvoiceCategory";
		private const string PaymentIdMode = "InvoicePaymentIdentifierBehaviourSetting";
		private const int PaymentIdBasedOnCustomer = 1;
		private const int PaymentIdBasedOnInvoice = 2;
		private const string ShopifyPlaceholderCredential = "UDFYLD-I-SAPERA";
		// crbase setting group PurchaseInvoiceCategory: the supplier-invoice approval flow.
		private const string PurchaseInvoiceSettings = "PurchaseInvoiceCategory";
		private const string ApprovalFlowEnabled = "PurchaseInvoiceApprovalFlowEnabled";
		private const string ApprovalPriceTolerance = "PurchaseInvoiceApprovalPriceTolerance";
		private const int DmrProductPageSize = 1000;
		private const int DmrMaxProducts = 50000;

		// Write-action gate: the chat worker wires this to ask the user before a change.
		public Func<string, Task<bool>> ConfirmWrite { get; set; }

		// Asks the operator for the Sapera media/batch connection.
		public Func<Task<string>> AskSaperaConnection { get; set; }

		// The Sapera media/batch connection given in this session.
		public string KnownSaperaConnection => _saperaConnection;

		public SetupAssistantTools(ModelController modelController)
		{
			// A null controller fails here rather than at the first check.
			_modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
		}

		// ===================================================== Finance =====

		public SetupCheckReport RunFinanceCheck()
		{
			// Every service call made by the checks runs inside this scope, which is disposed once
			// the report is built or when an exception leaves the block.
			using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
			{
				var ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
				// A blank unit name falls back to the id, so unit 42 with no name is reported as
				// "42".
				var ouName = string.IsNullOrWhiteSpace(_modelController.ActiveSessionInfo.OrganizationalUnit)
					? ou.ToString() : _modelController.ActiveSessionInfo.OrganizationalUnit;

				// The account list may be null, so the resolver and the financial list get an
				// empty array instead; CheckChartOfAccounts alone receives the raw value.
				var accounts = LoadAccounts(ou);
				var resolver = new AccountResolver(accounts ?? Array.Empty<IAccount>());
				var financialAccounts = (accounts ?? Array.Empty<IAccount>()).OfType<FinancialAccount>().ToList();

				// The initializer runs the checks one after another in the listed order, and the
				// report keeps that order.
				var items = new List<SetupCheckItem>
				{
					CheckChartOfAccounts(accounts),
					CheckFinanceSetup(ou, resolver),
					CheckFinanceSetupAccountRefs(ou, resolver),
					CheckProductCategories(ou, resolver),
					CheckCustomerCategories(ou, resolver),
					CheckSupplierCategories(ou, resolver),
					CheckPaymentInOptions(ou, resolver),
					CheckPaymentOutOptions(ou, resolver),
					CheckCardIssuers(ou),
					CheckFinancePeriods(),
					CheckVatTypes(ou, resolver),
					CheckActorRequired(ou, financialAccounts),
					CheckBankSuppressVat(ou, financialAccounts),
					CheckErrorAccounts(ou, financialAccounts),
					CheckAccountGroupMapping(ou, financialAccounts),
					CheckCompanyPaymentInfo(),
					CheckStandardChart(ou),
					CheckAccountVatTypes(financialAccounts),
					CheckPaymentTerms(),
					CheckReminders(),
					CheckStockDrafts(),
				};

				// Any status other than "ok" counts against the total: with 21 items of which 18
				// are "ok", the report holds 18 and 3.
				var ok = items.Count(i => i.Status == "ok");
				return new SetupCheckReport(ouName, ok, items.Count - ok, items);
			}
		}

		// One check in depth, read-only.
		public SetupCheckItem GetFinanceCheckDetail(string area)
		{
			using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
			{
				var ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
				var accounts = LoadAccounts(ou);
				var resolver = new AccountResolver(accounts ?? Array.Empty<IAccount>());
				var financialAccounts = (accounts ?? Array.Empty<IAccount>()).OfType<FinancialAccount>().ToList();

				// The keys are the same strings the checks use as their item keys, as with
				// account_vat_types and standard_chart.
				switch (area)
				{
					case "chart_of_accounts": return CheckChartOfAccounts(accounts);
					case "finance_setup": return CheckFinanceSetup(ou, resolver);
					case "finance_setup_account_refs": return CheckFinanceSetupAccountRefs(ou, resolver);
					case "product_categories": return CheckProductCategories(ou, resolver);
					case "customer_categories": return CheckCustomerCategories(ou, resolver);
					case "supplier_categories": return CheckSupplierCategories(ou, resolver);
					case "payment_in_options": return CheckPaymentInOptions(ou, resolver);
					case "payment_out_options": return CheckPaymentOutOptions(ou, resolver);
					case "card_issuers": return CheckCardIssuers(ou);
					case "finance_periods": return CheckFinancePeriods();
					case "vat_types": return CheckVatTypes(ou, resolver);
					case "actor_required": return CheckActorRequired(ou, financialAccounts);
					case "bank_suppress_vat": return CheckBankSuppressVat(ou, financialAccounts);
					case "error_accounts": return CheckErrorAccounts(ou, financialAccounts);
					case "account_group_mapping": return CheckAccountGroupMapping(ou, financialAccounts);
					case "company_payment_info": return CheckCompanyPaymentInfo();
					case "standard_chart": return CheckStandardChart(ou);
					case "account_vat_types": return CheckAccountVatTypes(financialAccounts);
					case "payment_terms": return CheckPaymentTerms();
					case "reminders": return CheckReminders();
					case "stock_drafts": return CheckStockDrafts();
					// An unrecognised area yields an item with status "unknown" and no detail list
					// rather than an exception.
					default: return new SetupCheckItem(area, area, "unknown", $"Ukendt område '{area}'.", null);
				}
			}
		}

		// =================================================== Stores & texts =====

		public SetupCheckReport RunStoreCheck()
		{
			using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
			{
				var ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
				var ouName = string.IsNullOrWhiteSpace(_modelController.ActiveSessionInfo.OrganizationalUnit)
					? ou.ToString() : _modelController.ActiveSessionInfo.OrganizationalUnit;

				var items = new List<SetupCheckItem>
				{
					CheckStores(),
					CheckDefaultTexts(ou),
					CheckWorkCardTypes(),
					CheckTemplateSettings(ou),
				};

				var ok = items.Count(i => i.Status == "ok");
				return new SetupCheckReport(ouName, ok, items.Count - ok, items);
			}
		}

		// Stores live in the organizational units of the company - every store is a
		// representative of its OU (RepresentativeOfOrganizationalUnit).
		private SetupCheckItem CheckStores() => Safe("stores", "Butikskartotek", () =>
		{
			// The emails, addresses and phones must be requested here, because the checks below
			// read them from each store.
			var stores = LoadStores(
				ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.Phones);

			// With no stores there is nothing to judge, so the item is marked missing instead of
			// ok.
			if (stores.Count == 0)
				return Missing("stores", "Butikskartotek", "Ingen butik oprettet på OU'et.");

			var incomplete = new List<string>();
			foreach (var (store, name) in stores)
			{
				// Each store collects its own gaps, and a store with any gap adds one line naming
				// the store and what it lacks.
				var missing = new List<string>();
				if (!HasEmail(store, EmailKind.Invoice)) missing.Add("Fakturamail");
				if (!HasEmail(store, EmailKind.Primary)) missing.Add("Primær e-mail");
				if (!HasPhone(store, PhoneKind.Sms)) missing.Add("SMS");
				if (!HasPhone(store, PhoneKind.Office)) missing.Add("Kontortelefon");
				if (!HasPhone(store, PhoneKind.Home)) missing.Add("Hjemmetelefon");
				if (string.IsNullOrWhiteSpace(store.OrganizationFieldset?.VatTaxRegistrationIdentifier)) missing.Add("CVR-nummer");
				// An address counts only when some address has both a first line and a postal
				// code; a missing address list fails the same way.
				if (store.Addresses is null || !store.Addresses.Any(a => !string.IsNullOrWhiteSpace(a.AddressLine1) && !string.IsNullOrWhiteSpace(a.PostalCode))) missing.Add("Adresse");

				if (missing.Count > 0) incomplete.Add($"{name}: mangler {string.Join(", ", missing)}");
			}

			// Any one of the seven fields makes a store incomplete, even though the message names
			// only the two e-mails as required.
			if (incomplete.Count == 0)
				return Ok("stores", "Butikskartotek", $"{stores.Count} butik(ker), alle med mails og telefoner udfyldt.");
			return Warning("stores", "Butikskartotek",
				$"{incomplete.Count} af {stores.Count} butik(ker) mangler kontaktoplysninger (fakturamail + primær e-mail er påkrævede).", incomplete);
		});

		// All stores of the company: the representatives of every OU of the company
		// (RepresentativeOfOrganizationalUnit), paired with the name of the OU they live on.
		private List<(Actor Store, string Unit)> LoadStores(ActorProperties properties)
		{
			// Maps unit id to display name; ToDictionary throws if two units share an id.
			var units = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
				.GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
				.UnwrapValue()
				.ToDictionary(u => u.Id, u => u.DisplayName);

			// Each representative is paired with the name of its unit, or with StoreName of the
			// actor when it has no unit id or the id is not among the loaded units.
			return _modelController.Resolve<IRepresentativeOfOrganizationalUnitApiServiceClient>()
				.GetAllRepresentativesOfOrganizationalUnit(
					new GetAllRepresentativesOfOrganizationalUnitRequest
					{
						PropertiesToLoad = properties
					})
				.UnwrapValue()
				.Select(a => (a, a.RepresentativeOfOrganizationalUnitId is int unitId && units.TryGetValue(unitId, out var unit) ? unit : StoreName(a)))
				.ToList();
		}

		// The FI creditor number and bank account of every store, on the company
		// fields and in the payment info, and whether the stores agree on them.
		private SetupCheckItem CheckCompanyPaymentInfo() => Safe("company_payment_info", "Firmaets betalingsoplysninger", () =>
		{
			// Only the field set and payment info are loaded, which is all this check reads.
			var stores = LoadStores(ActorProperties.FieldSet | ActorProperties.PaymentInfo);
			if (stores.Count == 0)
				return Missing("company_payment_info", "Firmaets betalingsoplysninger", "Ingen butik oprettet på OU'erne.");

			var findings = new List<(string text, string Unit)>();
			foreach (var (store, unit) in stores)
			{
				// Trimmed turns blank values into null and strips spaces, so " 123 " and "123"
				// count as the same number.
				var fi = Trimmed(store.OrganizationFieldset?.FiIdentifier);
				var payFi = Trimmed(store.PaymentInfo?.FikCreditorNumber);

				if (fi == null) findings.Add(("mangler FI-kreditornummer på firmaet (rykkerens +71-linje, kontoudtog, EAN-fakturaer)", unit));
				// A mismatch is reported only when both numbers exist; a missing payment number is
				// reported on its own.
				if (payFi is null)
					findings.Add(("mangler FI-kreditornummer i betalingsoplysningerne (bon og faktura)", unit));
				else if (fi != null && fi != payFi)
					findings.Add(($"har to forskellige FI-kreditornumre: {fi} på firmaet, {payFi} i betalingsoplysningerne", unit));

				if (!HasBankAccount(store.PaymentInfo))
					findings.Add(("mangler bankkonto (reg.nr. + kontonr. eller IBAN)", unit));
			}

			// Findings are grouped by text, so each kind of problem gets one line with its count
			// and stores, e.g. two stores without a bank account become "2 butik(ker) mangler
			// bankkonto ...: A, B".
			var listed = findings.GroupBy(f => f.text)
				.Select(g => $"{g.Count()} butik(ker) {g.Key}: {string.Join(", ", g.Select(p => p.Unit))}")
				.ToList();

			// Compares the company FI numbers across stores; OfType<string> drops the nulls, so a
			// store without a number does not count as a different one.
			var fiNumbers = stores.Select(s => Trimmed(s.Store.OrganizationFieldset?.FiIdentifier)).OfType<string>().Distinct().ToList();
			if (fiNumbers.Count > 1)
				listed.Add("Butikkerne har forskellige FI-kreditornumre: " + string.Join(", ", fiNumbers));

			// Bank accounts are compared by their joined description, so the same numbers under a
			// different bank name count as different accounts.
			var accounts = stores.Where(s => HasBankAccount(s.Store.PaymentInfo)).Select(s => DescribeBank(s.Store.PaymentInfo)).Distinct().ToList();
			if (accounts.Count > 1)
				listed.Add("Butikkerne har forskellige bankkonti: " + string.Join("; ", accounts));

			// Ok needs both no per-store findings and agreement between stores on FI number and
			// bank account.
			if (listed.Count == 0)
				return Ok("company_payment_info", "Firmaets betalingsoplysninger",
					$"{stores.Count} butik(ker) med FI-kreditornummer {string.Join(", ", fiNumbers)} og bankkonto {string.Join("; ", accounts)}.");

			// Counts the distinct store names that have at least one per-store finding;
			// disagreement between stores does not add to it.
			var stores2 = findings.Select(f => f.Unit).Distinct().Count();
			return Warning("company_payment_info", "Firmaets betalingsoplysninger",
				$"Firmaets FI-kreditornummer eller bankkonto mangler eller er forskellig på {stores2} af {stores.Count} butik(ker). Sæt FI-kreditornummeret og bankkontoen i butikkens betalingsoplysninger.", listed);
		});

		// Momstypen (VatType) pa kontiene afgor om salg far salgsmoms og kob kobsmoms -
		// bogforingen tager momsen fra salgskontoens, lagerkontoens og kontoens egen momstype.
		private SetupCheckItem CheckAccountVatTypes(IReadOnlyList<FinancialAccount> accounts) => Safe("account_vat_types", "Momstyper på konti", () =>
		{
			// Only accounts that are not deleted and are profit-and-loss or balance-sheet accounts
			// take part.
			var booking = accounts
				.Where(a => !a.IsDeleted && (a.AccountKind == AccountKind.ProfitAndLoss || a.AccountKind == AccountKind.BalanceSheet))
				.ToList();

			var withVat = booking.Count(a => a.VatTypeId.HasValue);
			// Missing only when some accounts exist and none has a VAT type; an empty list falls
			// through to Ok with "0 af 0".
			if (booking.Count > 0 && withVat == 0)
				return Missing("account_vat_types", "Momstyper på konti", "Ingen af de " + booking.Count +
					" bogføringskonti har en momstype. Salg får ingen salgsmoms og køb ingen købsmoms: Sapera tager " +
					"momsen fra salgskontoens, lagerkontoens og kontoens momstype. Sæt momstypen på kontiene " +
					"(salgskonti U25, omkostnings- og lagertilgangskonti I25).");

			// Only profit-and-loss accounts without a VAT type are listed, sorted by number;
			// balance-sheet accounts without one are counted but not listed.
			var missing = booking
				.Where(a => a.AccountKind == AccountKind.ProfitAndLoss && !a.VatTypeId.HasValue)
				.OrderBy(a => a.Number)
				.Select(a => $"{a.Number} {a.DisplayName}")
				.ToList();

			// Still Ok, because an operating account may be VAT-free on purpose; the message gives
			// the full count, but the list shows at most 40 accounts.
			return Ok("account_vat_types", "Momstyper på konti",
				$"{withVat} af {booking.Count} bogføringskonti har en momstype. {missing.Count} driftskonti har ingen: se efter, at de er momsfri med vilje.",
				missing.Take(40).ToList());
		});

		// Every account and VAT type should point at a standard account / standard
		// VAT type (SAF-T).
		private SetupCheckItem CheckStandardChart(int ouId) => Safe("standard_chart", "Standardkontoplan (SAF-T)", () =>
		{
			var mapping = StandardChartMapping.Read(_modelController, ouId);
			// Ok only when neither accounts nor VAT types lack a standard number.
			if (mapping.UnmappedAccounts == 0 && mapping.UnmappedVatTypes == 0)
				return Ok("standard_chart", "Standardkontoplan (SAF-T)",
					$"Alle {mapping.Accounts.Count} konti og {mapping.VatTypes.Count} momstyper peger på en standardkonto/standardmomstype.");

			// The detail lists at most 30 unmapped accounts, then every unmapped VAT type.
			var detail = mapping.Accounts.Where(a => a.StandardNumber is null).Take(30).Select(a => $"Konto {a.Number} {a.Name}")
				.Concat(mapping.VatTypes.Where(v => v.StandardNumber is null).Select(v => $"Momstype {v.Number} {v.Name}"))
				.ToList();
			return Warning("standard_chart", "Standardkontoplan (SAF-T)",
				$"{mapping.UnmappedAccounts} af {mapping.Accounts.Count} konti og {mapping.UnmappedVatTypes} af {mapping.VatTypes.Count} momstyper peger ikke på en standardkonto/-momstype (SAF-T). Sæt standardkontoen på kontiene i kontoplanen og standardmomstypen på momstyperne.", detail);
		});

		/// <summary>
		/// A Danish bank account needs both the clearing and account number, while an IBAN is
		/// enough on its own; a clearing number alone gives false.
		/// </summary>
		private static bool HasBankAccount(PaymentInfo payment) => payment != null &&
			((!string.IsNullOrWhiteSpace(payment.BankClearingNumber) && !string.IsNullOrWhiteSpace(payment.BankAccountNumber))
				|| !string.IsNullOrWhiteSpace(payment.InternationalBankAccountNumber));

		/// <summary>
		/// Joins the non-blank bank parts with spaces; it is only called for payment info that
		/// passed HasBankAccount, so payment is never null here.
		/// </summary>
		private static string DescribeBank(PaymentInfo payment) => string.Join(" ", new[]
			{ payment.BankName, payment.BankClearingNumber, payment.BankAccountNumber, payment.InternationalBankAccountNumber, payment.BankIdentifierCode }
			.Where(s => !string.IsNullOrWhiteSpace(s)));

		private static string Trimmed(string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();

		// Standard texts of the OU that still carry template placeholders
		// (e.g. "Kundenavn").
		private SetupCheckItem CheckDefaultTexts(int ouId) => Safe("default_texts", "Standardtekster", () =>
		{
			var api = _modelController.Resolve<ITextSnippetApiServiceClient>();
			var snippets = new List<TextSnippet>();
			// Pages of 500 stop at the first short page, and the offset limit caps the read at 40
			// pages, 20,000 snippets; a full last page costs one more request, which returns
			// nothing.
			for (var offset = 0; offset < 20000; offset += 500)
			{
				var page = api.GetTextSnippetPage(new GetTextSnippetPageRequest
				{
					OrganizationalUnitId = Optional.ToOptional(ouId),
					Offset = offset,
					Count = 500,
					PropertiesToLoad = TextSnippetProperties.Resources
				}).UnwrapValue().Entries.ToList();
				snippets.AddRange(page);
				if (page.Count < 500) break;
			}
			if (snippets.Count == 0)
				return Ok("default_texts", "Standardtekster", "Ingen standardtekster på OU'et.");

			// A snippet matches on either headline or content; one without a headline is listed as
			// "(uden titel)", and snippets that share a headline each get their own entry.
			var withPlaceholder = snippets
				.Where(s => ContainsPlaceholder(s.Content) || ContainsPlaceholder(s.Headline))
				.Select(s => string.IsNullOrWhiteSpace(s.Headline) ? "(uden titel)" : s.Headline)
				.ToList();

			if (withPlaceholder.Count == 0)
				return Ok("default_texts", "Standardtekster", $"{snippets.Count} standardtekster, ingen ikke-erstattede pladsholdere.");
			return Warning("default_texts", "Standardtekster",
				$"{withPlaceholder.Count} standardtekst(er) indeholder stadig skabelon-pladsholder (fx \"Kundenavn\").", withPlaceholder);
		});
	}
}
