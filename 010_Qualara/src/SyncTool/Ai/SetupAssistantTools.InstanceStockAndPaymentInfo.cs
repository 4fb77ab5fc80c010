/*
 * Plans and applies two kinds of setup change through the service clients: the flag that lets
 * serial-numbered items be added to stock as base products, set on categories and products, and
 * the company payment details set on every store. Each public method opens a token scope and reads
 * the current state. It records a reason for each request that cannot or need not apply, and
 * collects PlannedChange entries whose writes are deferred lambdas. Refusals and changes go to
 * ApplyFinanceFix with the dryRun flag. On a dry run, the payment method adds a per-store summary
 * of the stored values.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Implementation of <see cref="ISetupAssistantTools"/>. All reads and writes go through the
/// generated service clients. Every write has a dry-run path that computes the same planned
/// changes without executing them.
/// </summary>
public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
	public FinanceFixResult SetInstanceBaseProductStock(
		IReadOnlyList<string> categories,
		IReadOnlyList<string> products,
		bool allowed,
		bool dryRun)
	{
		// The scope covers every client call in the method, including the deferred updates,
		// provided they run before the method returns and the scope is disposed.
		using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

		var categoryClient = _modelController.Resolve<IProductCategoryApiServiceClient>();
		// Deleted categories are dropped here, so naming a deleted category gives "findes ikke",
		// and a product in one is refused further down.
		var allCategories = categoryClient.GetProductCategories(new GetProductCategoriesRequest())
			.UnwrapValue().Where(it => !it.IsDeleted).ToList();
		var verb = allowed ? "slås til" : "slås fra";
		var refused = new List<string>();
		var changes = new List<PlannedChange>();

		// With nothing named, say what can be toggled and stop before any write. Said
		// outright, since a silent no-op is a tool call that looks like it worked.
		if (categories.Count == 0 && products.Count == 0)
		{
			var choosable = allCategories
				.Where(it => it.IsProductInstancesSupported && !it.IsAbstract)
				.OrderBy(it => it.DisplayName)
				.ToList();

			// The listing goes out as a refusal with no changes, so ApplyFinanceFix has nothing to
			// write whatever dryRun is.
			refused.Add(choosable.Count == 0
				? "Ingen kategorier understøtter serienummervarer."
				: "Angiv kategorier eller varer. Kategorier med serienummervarer: "
					+ string.Join("; ", choosable.Select(it =>
						$"{it.DisplayName} ({it.Identifier}): {(it.IsAddProductInstanceAsBaseProductToStockAllowed ? "tilladt" : "ikke tilladt")}")));
			return ApplyFinanceFix("Tilgang som basisvare", changes, refused, dryRun);
		}

		// Names are trimmed, blanks are dropped and case-insensitive duplicates are removed. An
		// identifier match is tried across all categories before any display-name match, so "abc"
		// picks the category with identifier ABC over one displayed as "abc".
		foreach (var name in categories.Select(it => it.Trim()).Where(it => it.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase))
		{
			var category = allCategories.FirstOrDefault(it =>
				string.Equals(it.Identifier, name, StringComparison.OrdinalIgnoreCase))
				?? allCategories.FirstOrDefault(it =>
					string.Equals(it.DisplayName?.Trim(), name, StringComparison.OrdinalIgnoreCase));

			if (category == null)
			{
				refused.Add($"{name}: kategorien findes ikke");
			}
			else if (!category.IsProductInstancesSupported)
			{
				refused.Add($"{category.DisplayName}: understøtter ikke serienummervarer");
			}
			else if (category.IsAddProductInstanceAsBaseProductToStockAllowed == allowed)
			{
				refused.Add($"{category.DisplayName}: er allerede {(allowed ? "tilladt" : "ikke tilladt")}");
			}
			else
			{
				var categoryId = category.Id;
				// The update is only built here and runs when the planned change's action is
				// invoked. It sends just the one optional field, and EnsureSuccess turns a failed
				// response into a failure of that action.
				changes.Add(new PlannedChange(
					$"Kategori {category.DisplayName} ({category.Identifier}): 'Tillad tilgang som basisvare' {verb}",
					() => categoryClient.UpdateProductCategory(new UpdateProductCategoryCommand
					{
						EntityId = categoryId,
						ModelUpdates = new List<IModelUpdateContract<ProductCategory>>
						{
							new ChangeProductCategoryModelUpdate
							{
								IsAddProductInstanceAsBaseProductToStockAllowed = Optional.New(allowed),
							},
						},
					}).EnsureSuccess()));
			}
		}

		var productIdentifiers = products
			.Select(it => it.Trim()).Where(it => it.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

		var productClient = _modelController.Resolve<IProductApiServiceClient>();
		// Identifiers are looked up in batches of 200, so 450 identifiers make three requests.
		// Only lookups with a Success result are kept, and a product returned twice keeps its
		// first hit so that building the dictionary cannot fail on a duplicate key.
		var productByIdentifier = productIdentifiers.Split(200)
			.SelectMany(batch =>
			{
				var found = productClient.GetProductInfosByIdentifiers(
					new GetProductInfosByIdentifiersRequest { Identifiers = batch.ToList() }).UnwrapValue();
				return found.Where(it => it.ResultCode == GetResultCode.Success).Select(it => it.UnwrapValue());
			})
			.GroupBy(it => it.ProductIdentifier, StringComparer.OrdinalIgnoreCase)
			.ToDictionary(it => it.Key, it => it.First(), StringComparer.OrdinalIgnoreCase);
		var categoryById = allCategories.ToDictionary(it => it.Id);

		foreach (var identifier in productIdentifiers)
		{
			if (!productByIdentifier.TryGetValue(identifier, out var product))
			{
				refused.Add($"{identifier}: varen findes ikke");
				continue;
			}
			// A missing category (for example, a deleted one) is treated the same as one without
			// serial-number support.
			if (!categoryById.TryGetValue(product.CategoryId, out var category) || !category.IsProductInstancesSupported)
			{
				refused.Add(
					$"{product.ProductIdentifier} {product.DisplayName}: kategorien {product.CategoryDisplayName} understøtter ikke serienummervarer");
				continue;
			}
			// The product's effective value is compared here, so a product that already inherits
			// the wanted value from its category is refused, not overridden.
			if (product.IsAddProductInstanceAsBaseProductToStockAllowed == allowed)
			{
				refused.Add(
					$"{product.ProductIdentifier} {product.DisplayName}: er allerede {(allowed ? "tilladt" : "ikke tilladt")}");
				continue;
			}

			var productId = product.Id;
			// Products get an override, Yes when allowed and No otherwise, rather than a change to
			// the category flag, which is why the description calls it an exception from the
			// category.
			changes.Add(new PlannedChange(
				$"Vare {product.ProductIdentifier} {product.DisplayName}: 'Tillad tilgang som basisvare' {verb} (undtagelse fra kategorien {product.CategoryDisplayName})",
				() => productClient.UpdateProduct(new UpdateProductCommand
				{
					EntityId = productId,
					ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
					{
						new ChangeProductModelUpdate
						{
							OverrideIsAddProductInstanceAsBaseProductToStockAllowedMode = Optional.New(
								allowed ? OverrideMode.Yes : OverrideMode.No),
						},
					},
				}).EnsureSuccess()));
		}

		return ApplyFinanceFix("Tilgang som basisvare", changes, refused, dryRun);
	}

	/// <summary>
	/// Returns the ids of incoming transfers that more than one setup draft points at.
	/// </summary>
	private static HashSet<int> SharedIncomingDraftIds(IEnumerable<StockSetupOverrideInfo> setups) =>
		setups
			.Where(it => it?.DraftForIncomingStockTransfer != null)
			.GroupBy(it => it.DraftForIncomingStockTransfer.Id)
			.Where(it => it.Count() > 1)
			.Select(it => it.Key)
			.ToHashSet();

	public FinanceFixResult SetCompanyPaymentInfo(CompanyPaymentInfoChange change, bool dryRun)
	{
		using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

		var refused = new List<string>();
		// A given value is trimmed and checked; one that breaks its rule is refused and left out.
		string? Require(string? value, string label, Func<string, bool> isValid, string rule)
		{
			// A value for which Trimmed yields null counts as not given and is not refused.
			if (Trimmed(value) is not { } text) return null;
			if (isValid(text)) return text;
			refused.Add($"{label} \"{text}\" {rule}.");
			return null;
		}
		var creditorNumber = Require(change.FiCreditorNumber, "FI-kreditornummer",
			it => it.Length == 8 && it.All(char.IsDigit), "skal være 8 cifre");
		var clearingNumber = Require(change.BankClearingNumber, "Reg.nr.",
			it => it.Length == 4 && it.All(char.IsDigit), "skal være 4 cifre");
		// Padding applies only to a valid number, because an invalid one yields null and the ?.
		// skips it. For example, "12345" becomes "0000012345".
		var accountNumber = Require(change.BankAccountNumber, "Kontonr.",
			it => it.Length <= 10 && it.All(char.IsDigit), "skal være højst 10 cifre")?.PadLeft(10, '0');
		// The IBAN is uppercased before it is checked. Spaces fail the letter-or-digit rule, so
		// "DK50 0040 0440 1162 43" is refused, while the same value without spaces passes.
		var iban = Require(change.Iban?.ToUpperInvariant(), "IBAN",
			it => it.Length is >= 14 and <= 34 && it.All(char.IsLetterOrDigit), "skal være 14–34 tegn");
		var bic = Require(change.Bic?.ToUpperInvariant(), "BIC",
			it => it.Length is 8 or 11 && it.All(char.IsLetterOrDigit), "skal være 8 eller 11 tegn");
		// The bank name is only trimmed and has no rule, so any non-empty text is accepted.
		var bankName = Trimmed(change.BankName);
		var invoiceEmail = Require(change.InvoiceEmail, "Fakturamail",
			it => it.Contains('@') && it.Contains('.'), "skal være en e-mailadresse");
		// An unrecognised mode throws before any store is loaded, so the whole call fails with
		// nothing planned or written. Null leaves the mode unchanged.
		int? paymentIdMode = Trimmed(change.PaymentIdBasedOn)?.ToLowerInvariant() switch
		{
			"invoice" or "faktura" or "fakturanummer" => PaymentIdBasedOnInvoice,
			"customer" or "kunde" or "kundenummer" => PaymentIdBasedOnCustomer,
			null => null,
			_ => throw new ArgumentException(
				$"paymentIdBasedOn must be 'invoice' or 'customer', not '{change.PaymentIdBasedOn}'."),
		};

		var client = _modelController.Resolve<IActorApiServiceClient>();
		var changes = new List<PlannedChange>();
		var description = new List<(string Line, string Store)>();
		foreach (var (store, storeName) in LoadStores(ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.PaymentInfo))
		{
			var payment = store.PaymentInfo;
			var currentCreditor = Trimmed(store.OrganizationFieldset?.FiIdentifier);
			var fik = payment?.FikCode is > 0 ? payment.FikCode.ToString() : "–";
			var bank = payment != null && HasBankAccount(payment) ? DescribeBank(payment) : "–";
			// Only the first email of the Invoice kind is compared and changed.
			var email = store.Emails?.FirstOrDefault(it => it.Kind == EmailKind.Invoice);
			description.Add(($"FI-kreditornr. {currentCreditor ?? "–"} på firmaet, FIK {fik} {Trimmed(payment?.FikCreditorNumber) ?? "–"}, bank {bank}, fakturamail {Trimmed(email?.Email?.Address) ?? "–"}", storeName));

			var command = new UpdateActorCommand { EntityId = store.Id };
			var parts = new List<string>();

			if (invoiceEmail != null
				&& !string.Equals(Trimmed(email?.Email?.Address), invoiceEmail, StringComparison.OrdinalIgnoreCase))
			{
				IModelUpdateContract<Actor> emailUpdate = email != null
					? new ChangeEmailUpdate { EmailId = email.Id, Address = Optional.ToOptional(invoiceEmail) }
					: new AddEmailUpdate { Address = invoiceEmail, MakePrimary = false, IsInvoice = Optional.ToOptional(true) };
				command.ModelUpdates.Add(emailUpdate);
				parts.Add($"fakturamail {Trimmed(email?.Email?.Address) ?? "–"} → {invoiceEmail}");
			}
			if (creditorNumber != null && currentCreditor != creditorNumber)
			{
				// A store without an organization fieldset is refused only for the company field.
				// The creditor number is still written to its payment info below.
				if (store.OrganizationFieldset == null)
				{
					refused.Add($"{storeName}: butikken er ikke et firma, så FI-kreditornummeret kan ikke sættes på den.");
				}
				else
				{
					command.ModelUpdates.Add(new ChangeOrganizationFieldsetUpdate { FiIdentifier = Optional.New(creditorNumber) });
					parts.Add($"FI-kreditornr. på firmaet {currentCreditor ?? "–"} → {creditorNumber}");
				}
			}

			var payUpdate = new ChangePaymentInfoModelUpdate();
			// This count marks where the payment-info descriptions start, so payUpdate is attached
			// only if a payment field actually changed.
			var payParts = parts.Count;
			if (creditorNumber != null)
			{
				if (Trimmed(payment?.FikCreditorNumber) != creditorNumber)
				{
					payUpdate.FikCreditorNumber = Optional.New(creditorNumber);
					parts.Add($"FI-kreditornr. i betalingsoplysningerne {Trimmed(payment?.FikCreditorNumber) ?? "–"} → {creditorNumber}");
				}
				// A store with no payment info, or a FIK code of 0, gets code 71 alongside the
				// creditor number.
				if (creditorNumber != null && payment?.FikCode is null or 0)
				{
					payUpdate.FikCode = Optional.New(71);
					parts.Add("FIK-kode – → 71");
				}
			}
			// A given bank value that differs from the store's is set and described.
			void WithBank(string? value, string? current, string label, Action<string> set)
			{
				// Both sides are compared after trimming, so a stored " 1234 " equals the given
				// "1234" and is left alone.
				if (value == null || value == Trimmed(current)) return;
				set(value);
				parts.Add($"{label} {Trimmed(current) ?? "–"} → {value}");
			}
			WithBank(bankName, payment?.BankName, "bank", it => payUpdate.BankName = Optional.New(it));
			WithBank(clearingNumber, payment?.BankClearingNumber, "reg.nr.", it => payUpdate.BankClearingNumber = Optional.New(it));
			WithBank(accountNumber, payment?.BankAccountNumber, "kontonr.", it => payUpdate.BankAccountNumber = Optional.New(it));
			WithBank(iban, payment?.InternationalBankAccountNumber, "IBAN", it => payUpdate.InternationalBankAccountNumber = Optional.New(it));
			WithBank(bic, payment?.BankIdentifierCode, "BIC", it => payUpdate.BankIdentifierCode = Optional.New(it));
			if (parts.Count > payParts)
			{
				command.ModelUpdates.Add(payUpdate);
			}
			// Stores that need no change add no planned change. The command captured here is sent
			// only when the action runs.
			if (parts.Count > 0)
			{
				changes.Add(new PlannedChange($"{storeName}: {string.Join(", ", parts)}", () => client.UpdateActor(command).EnsureSuccess()));
			}
		}

		// This runs after the store loop with the same changes list, so whatever it plans is
		// applied in the same ApplyFinanceFix call. The note it returns appears only in the
		// dry-run message.
		var paymentIdNote = PlanPaymentIdMode(paymentIdMode, changes);

		var result = ApplyFinanceFix("Ret firmaets betalingsoplysninger", changes, refused, dryRun);
		// After a real run the store descriptions may be stale, so they are left out of the
		// message.
		if (!dryRun)
		{
			return result;
		}
		// On a dry run nothing was written, so the description is still the stored state.
		var current = description
			.GroupBy(it => it.Line)
			.Select(it => $"{it.Key} ({it.Count()} butik(ker): {string.Join(", ", it.Select(s => s.Store))})");
		// Stores with identical description lines are merged. Three stores sharing one line appear
		// once, as "(3 butik(ker): A, B, C)".
		return result with
		{
			Message = $"{result.Message} Nu: {string.Join(" ", current)} Betalings-id på fakturaer: {paymentIdNote}.",
		};
	}

	/// <summary>
	/// Only the invoice mode gets invoice wording. Any other value, null included, is described as
	/// based on the customer number.
	/// </summary>
	private static string DescribePaymentIdMode(int? mode) => mode == PaymentIdBasedOnInvoice
		? "baseret på fakturanummeret"
		: "baseret på kundenummeret";
}
