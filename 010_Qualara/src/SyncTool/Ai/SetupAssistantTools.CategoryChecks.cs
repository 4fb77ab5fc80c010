using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
    public sealed partial class SetupAssistantTools : ISetupAssistantTools
    {
        /// <summary>
        /// Proposes one "setting" change for each template setting whose placeholder text would
        /// actually change. Settings that cannot be fixed are explained in notes, which the caller
        /// owns and which this method appends to.
        /// </summary>
        private IReadOnlyList<SetupChange> ProposeSettingFixes(int ouId, string storeName, string storePhone, List<string> notes)
        {
            var changes = new List<SetupChange>();
            int? rootId = null;
            foreach (var (location, setting) in LoadTemplateSettings(ouId).Where(it => ContainsPlaceholder(it.Value.StringValue)))
            {
                var newText = ApplyReplacements(setting.StringValue, storeName, storePhone);
                // When the placeholder check matched but neither replacement changes the text, no
                // change is proposed. This keeps the proposal list free of no-op edits.
                if (newText == setting.StringValue)
                {
                    continue;
                }

                int toLevelId;
                // A setting stored on a non-default level is rewritten on that same level. A
                // default-level value has no unit of its own, so the fix is written on the root
                // organizational unit instead.
                if (!IsDefaultLevel(setting.Level))
                {
                    toLevelId = setting.Level.Id.Id;
                }
                else
                {
                    // The root is looked up at most once per call and cached in rootId, where the
                    // root is the unit with no parent. If that lookup finds nothing, root stays
                    // null and the lookup runs again for the next default-level setting.
                    var root = rootId ??= _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                        .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
                        .FirstOrDefault(it => it.Parent == null)?.Id;
                    if (root == null)
                    {
                        // A setting that cannot be placed is reported in notes instead of being
                        // proposed, and the loop moves on to the next setting.
                        notes.Add($"{location.Kind}: rodenheden blev ikke fundet, så indstillingen kan ikke rettes automatisk.");
                        continue;
                    }
                    toLevelId = root.Value;
                }

                changes.Add(new SetupChange(
                    "setting",
                    toLevelId,
                    location.Kind,
                    $"{location.Category}|{location.System}",
                    setting.StringValue,
                    newText));
            }

            return changes;
        }

        internal static string ApplyReplacements(string text, string storeName, string storePhone)
        {
            // Regex.Replace treats "$" in the replacement as a group reference, so a store name
            // containing "$" is doubled to "$$" to be inserted literally. The optional " A/S" or "
            // ApS" suffix is part of the match, so "Kundenavn ApS" becomes just the store name
            // rather than the store name followed by " ApS".
            var updated = Regex.Replace(text, @"Kundenavn( A/S| ApS)?", storeName.Replace("$", "$$"));
            // The phone placeholder is left untouched when no phone is given, so the setting still
            // differs from its template only if the name changed.
            if (!string.IsNullOrWhiteSpace(storePhone))
            {
                updated = updated.Replace("XXXXXXXX", storePhone);
            }

            return updated;
        }

        // --- finance setup checks (find wrong or missing account assignments up front) --------

        private IReadOnlyList<IAccount> LoadAccounts(int ouId)
        {
            try
            {
                var accounts = _modelController.Resolve<IAccountApiServiceClient>()
                    .GetAllAccounts(new GetAllAccountsRequest { OrganizationalUnitId = ouId.ToOptional() }).UnwrapValue();
                // Deleted accounts are dropped so that counts and lookups only see live accounts.
                return accounts.Where(account => !account.IsDeleted).ToList();
            }
            catch (Exception ex)
            {
                _modelController.Logger.Error($"[finance_check:accounts] {ex}");
                // Returns null rather than an empty list when the read fails, so callers can tell
                // "could not read" apart from "no accounts". CheckChartOfAccounts turns null into
                // an error and an empty list into Missing.
                return null;
            }
        }

        private SetupCheckItem CheckChartOfAccounts(IReadOnlyList<IAccount> accounts) => Safe("chart_of_accounts", "Kontoplan", () =>
        {
            if (accounts == null)
            {
                // The exception is left to Safe, which reports this check as failed rather than as
                // missing.
                throw new InvalidOperationException("Kontoplanen kunne ikke læses.");
            }

            if (accounts.Count == 0)
            {
                return Missing("chart_of_accounts", "Kontoplan", "Ingen kontoplan indlæst.");
            }

            var series = _modelController.Resolve<IAccountingNumberSeriesApiServiceClient>()
                .GetAllAccountingNumberSeries(new GetAllAccountingNumberSeriesRequest()).UnwrapValue().ToList();
            if (series.Count == 0)
            {
                return Warning("chart_of_accounts", "Kontoplan", $"Kontoplan indlæst ({accounts.Count} konti), men ingen tælleværker/nummerserier er oprettet.");
            }

            return Ok("chart_of_accounts", "Kontoplan", $"Kontoplan indlæst ({accounts.Count} konti, {series.Count} nummerserier).");
        });

        /// <summary>
        /// The OU's FinancialSetup points at concrete accounts.
        /// A wrong or missing one breaks postings everywhere.
        /// </summary>
        private SetupCheckItem CheckFinanceSetup(int ouId, AccountResolver accounts) => Safe("finance_setup", "Finansopsætning", () =>
        {
            var setup = _modelController.Resolve<IFinancialSetupApiServiceClient>()
                .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = ouId })
                .UnwrapValue().GetValueOrDefault();
            if (setup == null)
            {
                return Missing("finance_setup", "Finansopsætning", "Ingen finansopsætning på OU'et.");
            }

            var fields = new[]
            {
                ("Standard debitorkonto (samlekonto)", (int?)setup.DefaultCustomerAccountNumber, true),
                ("Standard kreditorkonto (samlekonto)", (int?)setup.DefaultSupplierAccountNumber, true),
                ("Standard salgskonto", (int?)setup.DefaultSalesAccountNumber, true),
                ("Standard salgskonto uden moms", (int?)setup.DefaultSalesAccountWithoutVatNumber, true),
                ("Standard brugtsalgskonto", (int?)setup.DefaultUsedSalesAccountNumber, true),
                ("Standard rabatkonto", (int?)setup.DefaultDiscountAccountNumber, true),
                ("Standard vareforbrugskonto", (int?)setup.DefaultCostOfSalesAccountNumber, true),
                ("Standard lagertilgangskonto", (int?)setup.DefaultAdditionStockAccountNumber, true),
                ("Standard lagerafgangskonto", (int?)setup.DefaultSubtractionStockAccountNumber, true),
                ("Standard kassekonto", (int?)setup.DefaultCashFinancialAccountNumber, true),
                ("Standard bankkonto", (int?)setup.DefaultBankFinancialAccountNumber, true),
                ("Standard tilgodebeviskonto", (int?)setup.DefaultVoucherFinancialAccountNumber, true),
                ("Øreafrundingskonto", (int?)setup.RoundingFinancialAccountNumber, true),
                ("Positiv afregningskonto", (int?)setup.PositiveSettlementAccountNumber, true),
                ("Negativ afregningskonto", (int?)setup.NegativeSettlementAccountNumber, true),
                ("Refusionskonto", (int?)setup.RefundAccountNumber, true),
                ("Årets resultat", setup.YearlyResultAccountNumber, true),
                ("Rykkergebyr", setup.ReminderFeeAccountNumber, true),
                ("Modkonto for udbetalinger", setup.DefaultOutgoingPaymentOptionContraFinancialAccountNumber, false),
                ("Kreditorrabat", setup.CreditorDiscountAccountNumber, false),
                ("Lagerregulering", setup.StockAdjustmentAccountNumber, false),
                ("Indbetaling ved kasseafregning", setup.PosSettlementDepositAccountNumber, false),
                ("Udligning af fakturaer", setup.SettleInvoiceAccountNumber, false),
                ("Indbetalingskort (FI)", setup.FiDepositAccountNumber, false),
                ("Renter", setup.InterestAccountNumber, false),
            };
            // Only required fields, those whose third item is true, count as unset. A value of 0,
            // a negative value or null all mean "not set", because a null int? compared with "> 0"
            // gives false.
            var unset = fields.Where(it => it.Item3 && !(it.Item2 > 0)).Select(it => it.Item1).ToList();
            // Every field with a positive account number is listed in the detail, whether or not
            // it is required, so the user sees the whole assignment.
            var assigned = fields.Where(it => it.Item2 > 0).Select(it => $"{it.Item1}: {accounts.ByNumber(it.Item2!.Value)}").ToList();
            var wrong = fields.Where(it => it.Item2 > 0 && accounts.IsErrorByNumber(it.Item2!.Value))
                .Select(it => $"{it.Item1}: {accounts.ByNumber(it.Item2!.Value)}").ToList();
            // A cash difference must not be VAT-typed (belongs on a non-VAT account).
            var vatTypedCash = new (string, int)[]
            {
                ("Positiv afregningskonto (for meget i kassen)", setup.PositiveSettlementAccountNumber),
                ("Negativ afregningskonto (for lidt i kassen)", setup.NegativeSettlementAccountNumber),
            };
            // Only the two settlement accounts are checked here. An account counts as VAT-typed
            // when VatCodeByNumber returns non-null.
            var cashVat = vatTypedCash.Where(it => it.Item2 > 0 && accounts.VatCodeByNumber(it.Item2) != null)
                .Select(it => $"{it.Item1}: {accounts.ByNumber(it.Item2)} har momstype {accounts.VatCodeByNumber(it.Item2)} — en kassedifference må ikke få moms; brug en konto uden momstype (fx Kassedifferencer)").ToList();

            if (unset.Count == 0 && wrong.Count == 0 && cashVat.Count == 0)
            {
                return Ok("finance_setup", "Finansopsætning", "Finansopsætningens konti er tildelt, ingen står på en fejlkonto.", assigned);
            }

            var parts = new List<string>();
            // The wrong count is reported against all fields, optional ones included. For example,
            // 2 wrong accounts gives "2 af 25".
            if (wrong.Count > 0) { parts.Add($"{wrong.Count} af {fields.Length} konti står på en fejlkonto."); }
            if (unset.Count > 0) { parts.Add($"{unset.Count} konto(er) er ikke sat."); }
            if (cashVat.Count > 0) { parts.Add($"{cashVat.Count} kassedifferencekonto(er) har momstype, så kassedifferencer får moms."); }
            return Warning("finance_setup", "Finansopsætning",
                string.Join(" ", parts),
                wrong.Select(it => "Fejlkonto: " + it).Concat(cashVat).Concat(unset.Select(it => "Mangler: " + it)).Concat(assigned).ToList());
        });

#if false // A repeat of CheckProductCategories: the fuller one (validation, auto-booking, auto cost price) is in SetupAssistantTools.ProductCategories.cs.
        private SetupCheckItem CheckProductCategories(int ouId, AccountResolver accounts) => Safe("product_categories", "Produktkategorier", () =>
        {
            var categories = _modelController.Resolve<IProductCategoryApiServiceClient>()
                .GetProductCategoriesByOrganizationalUnit(new GetProductCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = ouId })
                .UnwrapValue().Where(category => category.IsActive && !category.IsDeleted).ToList();
            if (categories.Count == 0)
            {
                return Missing("product_categories", "Produktkategorier", "Ingen aktive produktkategorier.");
            }

            // The detail only lists categories that have a sales account, with or without VAT. The
            // cost account is shown only for those categories.
            var detail = categories
                .Where(category => category.AccountFinancialAccountId.HasValue || category.AccountWithoutVatFinancialAccountId.HasValue)
                .Select(category =>
                {
                    var parts = new List<string>();
                    if (category.AccountFinancialAccountId.HasValue) { parts.Add("Salg: " + accounts.ById(category.AccountFinancialAccountId.Value)); }
                    if (category.AccountWithoutVatFinancialAccountId.HasValue) { parts.Add("Salg u/moms: " + accounts.ById(category.AccountWithoutVatFinancialAccountId.Value)); }
                    if (category.AccountCostFinancialAccountId.HasValue) { parts.Add("Forbrug: " + accounts.ById(category.AccountCostFinancialAccountId.Value)); }
                    return category.DisplayName + " → " + string.Join(", ", parts);
                }).ToList();

            // The error check covers all four account ids, including the cost account without VAT,
            // which the detail never shows.
            var wrong = categories.Select(category => (category, ids: new[] { category.AccountFinancialAccountId, category.AccountWithoutVatFinancialAccountId, category.AccountCostFinancialAccountId, category.AccountWithoutVatCostFinancialAccountId }))
                .Where(it => it.ids.Any(id => id.HasValue && accounts.IsErrorById(id.Value)))
                .Select(it => it.category.DisplayName).ToList();
            // A product category that has no account at all is not flagged.
            if (wrong.Count > 0)
            {
                return Warning("product_categories", "Produktkategorier",
                    $"{wrong.Count} af {categories.Count} produktkategorier har en konto, der står på en fejlkonto.", wrong);
            }

            return Ok("product_categories", "Produktkategorier", $"{categories.Count} produktkategorier med tilhørende kontoplan.", detail);
        });
#endif

        /// <summary>
        /// A category without its own account falls back to the default debtor/creditor
        /// account from the financial setup. Only flagged when that account is wrong.
        /// </summary>
        private SetupCheckItem CheckCustomerCategories(int ouId, AccountResolver accounts) => Safe("customer_categories", "Kundekategorier", () =>
        {
            var categories = _modelController.Resolve<IDebtorCategoryApiServiceClient>()
                .GetDebtorCategoriesByOrganizationalUnit(new GetDebtorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapValue().ToList();
            if (categories.Count == 0)
            {
                return Missing("customer_categories", "Kundekategorier", "Ingen kundekategorier oprettet.");
            }

            // Only categories with their own account are checked for error accounts. Categories
            // without one use the default debtor account, which CheckFinanceSetup checks.
            var detail = categories.Where(it => it.FinancialAccountId.HasValue)
                .Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId!.Value)).ToList();
            var withoutAccount = categories.Count(it => !it.FinancialAccountId.HasValue);
            // notes is a copy, so adding the fallback line does not change detail or detail.Count.
            var notes = detail.ToList();
            if (withoutAccount > 0)
            {
                notes.Add($"{withoutAccount} kategori(er) uden egen konto → bruger standard debitorkonto (samlekonto) fra finansopsætningen. By-design.");
            }

            var wrong = categories.Where(it => it.FinancialAccountId.HasValue && accounts.IsErrorById(it.FinancialAccountId!.Value))
                .Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId!.Value)).ToList();
            if (wrong.Count > 0)
            {
                return WarnOnErrorAccounts("customer_categories", "Kundekategorier", wrong, categories.Count, "kundekategorier", notes);
            }

            return Ok("customer_categories", "Kundekategorier",
                $"{categories.Count} kundekategorier ({detail.Count} med egen konto, {withoutAccount} bruger standard samlekonto).", notes);
        });

        private SetupCheckItem CheckSupplierCategories(int ouId, AccountResolver accounts) => Safe("supplier_categories", "Leverandørkategorier", () =>
        {
            var categories = _modelController.Resolve<ICreditorCategoryApiServiceClient>()
                .GetCreditorCategoriesByOrganizationalUnit(new GetCreditorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapValue().ToList();
            if (categories.Count == 0)
            {
                return Missing("supplier_categories", "Leverandørkategorier", "Ingen leverandørkategorier oprettet.");
            }

            var detail = categories.Where(it => it.FinancialAccountId.HasValue)
                .Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId!.Value)).ToList();
            var withoutAccount = categories.Count(it => !it.FinancialAccountId.HasValue);
            var notes = detail.ToList();
            if (withoutAccount > 0)
            {
                notes.Add($"{withoutAccount} kategori(er) uden egen konto → bruger standard kreditorkonto (samlekonto) fra finansopsætningen. By-design.");
            }

            // The payment type decides how supplier invoices are paid out.
            var noPayment = categories
                .Where(it => !it.BankPaymentKind.HasValue || it.BankPaymentKind == BankPaymentKind.None)
                .Select(it => it.DisplayName).ToList();
            var wrong = categories.Where(it => it.FinancialAccountId.HasValue && accounts.IsErrorById(it.FinancialAccountId!.Value))
                .Select(it => it.DisplayName + " → " + accounts.ById(it.FinancialAccountId!.Value)).ToList();
            // A missing payment method takes priority over error accounts. Both are reported in
            // this one warning, so WarnOnErrorAccounts is not reached.
            if (noPayment.Count > 0)
            {
                return Warning("supplier_categories", "Leverandørkategorier",
                    $"{noPayment.Count} leverandørkategori(er) har ingen betalingsmåde (BankPaymentKind) → udbetaling af købsfakturaer blokeres." +
                    (wrong.Count > 0 ? $" {wrong.Count} står på en fejlkonto." : ""),
                    noPayment.Select(it => "Mangler betalingsmåde: " + it).Concat(wrong.Select(it => "Fejlkonto: " + it)).Concat(notes).ToList());
            }
            if (wrong.Count > 0)
            {
                return WarnOnErrorAccounts("supplier_categories", "Leverandørkategorier", wrong, categories.Count, "leverandørkategorier", notes);
            }

            return Ok("supplier_categories", "Leverandørkategorier",
                $"{categories.Count} leverandørkategorier ({detail.Count} med egen konto, {withoutAccount} bruger standard samlekonto).", notes);
        });

        // 0 due days makes the due date equal the invoice date, so all that money
        // is "overdue" from day one — almost always an onboarding leftover.
        private SetupCheckItem CheckPaymentTerms() => Safe("payment_terms", "Betalingsbetingelser", () =>
        {
            var terms = _modelController.Resolve<IPaymentTermApiServiceClient>()
                .GetPaymentTerms(new GetPaymentTermsRequest()).UnwrapValue().Select(it => it.UnwrapValue()).ToList();
            if (terms.Count == 0)
            {
                return Missing("payment_terms", "Betalingsbetingelser", "Ingen betalingsbetingelser oprettet.");
            }

            // Running-month terms are excluded, because with 0 due days they still fall due at the
            // end of the month.
            var zero = terms.Where(it => it.PaymentDueDays == 0 && !it.IsRunningMonth).ToList();
            // The sample is capped at 30 lines to keep the detail readable. It is attached to Ok
            // as well as to Warning.
            var sample = zero.Select(it => $"0 forfaldsdage: {it.Identifier} ({it.DisplayName})").Take(30).ToList();
            // The warning requires more than 2 zero-day terms and more than half of all terms. For
            // example, 3 of 5 warns, 3 of 6 does not, and 2 of 2 does not.
            if (zero.Count > 2 && zero.Count * 2 > terms.Count)
            {
                return Warning("payment_terms", "Betalingsbetingelser",
                    $"{zero.Count} af {terms.Count} betalingsbetingelser har 0 forfaldsdage, så fakturaer med dem forfalder på fakturadatoen. Er forfaldsformlen fra det gamle system kommet med?", sample);
            }

            return Ok("payment_terms", "Betalingsbetingelser", $"{terms.Count} betalingsbetingelser; {zero.Count} med 0 forfaldsdage.", sample);
        });
    }
}
