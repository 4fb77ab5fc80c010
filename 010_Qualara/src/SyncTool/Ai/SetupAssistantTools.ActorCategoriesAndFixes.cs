/*
 * Lets an operator change the financial account and bank payment kind of customer or supplier
 * categories, and proposes fixes for placeholder text in text snippets and work card types.
 * SetActorCategories matches each requested change against the categories of the active
 * organizational unit. It collects Danish refusal messages and turns each accepted change into a
 * PlannedChange that holds a preview text and a deferred write. ApplyFinanceFix then either
 * returns the preview or gets confirmation and runs each write on its own. The text-fix helpers
 * read the store's name and phone, then return proposed SetupChange values without writing
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.EBikeConnectClient;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;
using NLog;
using BankPaymentKind = Qualara.Accounting.Web.ServiceClients.BankPaymentKind;

namespace Qualara.SyncTool.Ai
{
    public sealed partial class SetupAssistantTools : ISetupAssistantTools
    {
        /// <summary>
        /// Two passes: validation and planning here, writing in ApplyFinanceFix. Refusals do not
        /// stop the loop, so one call can plan some changes and refuse others.
        /// </summary>
        public FinanceFixResult SetActorCategories(string kind, IReadOnlyList<ActorCategoryChange> changes, bool dryRun)
        {
            // Surrounding spaces and case are ignored, and the Danish words are accepted too. Any
            // other kind throws before any service is called.
            var supplier = kind.Trim().ToLowerInvariant() switch
            {
                "customer" or "debtor" or "kunde" => false,
                "supplier" or "creditor" or "leverandør" => true,
                _ => throw new ArgumentException($"kind must be 'customer' or 'supplier', not '{kind}'."),
            };
            // Used as the prefix of every refusal and preview line, so the operator sees which
            // category family is meant.
            var label = supplier ? "Leverandørkategori" : "Kundekategori";

            // The reads below run under the session token; this scope ends with the method, before
            // the deferred writes run.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            int ouId = _modelController.ActiveSessionInfo.OrganizationalUnitId;

            // Loaded once and shared by every change, keyed by account number rather than id.
            var accounts = LoadFinancialAccountsByNumber(ouId);

            // Both clients are mapped to one tuple shape so the loop below is kind-agnostic.
            // Debtor categories have no payment kind, so that slot is always null for them.
            var existing = supplier
                ? _modelController.Resolve<ICreditorCategoryApiServiceClient>()
                        .GetCreditorCategoriesByOrganizationalUnit(new GetCreditorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                        .UnwrapValue()
                        .Select(it => (it.Id, it.DisplayName, it.SystemName, it.FinancialAccountId, (BankPaymentKind?)it.BankPaymentKind)).ToList()
                : _modelController.Resolve<IDebtorCategoryApiServiceClient>()
                        .GetDebtorCategoriesByOrganizationalUnit(new GetDebtorCategoriesByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                        .UnwrapValue()
                        .Select(it => (it.Id, it.DisplayName, it.SystemName, (int?)it.FinancialAccountId, (BankPaymentKind?)null)).ToList();

            var refused = new List<string>();
            var planned = new List<PlannedChange>();

            foreach (var change in changes)
            {
                // A request may name the display name or the system name. Exactly one hit is
                // required, so a name shared by two categories is refused with the count 2 rather
                // than guessed.
                var matches = existing.Where(it => Matches(change.Category, it.DisplayName, it.SystemName)).ToList();
                if (matches.Count != 1)
                {
                    refused.Add(matches.Count == 0
                        ? $"{label} '{change.Category}' findes ikke. Der er: {string.Join(", ", existing.Select(it => it.DisplayName))}."
                        : $"{label} '{change.Category}' er tvetydig ({matches.Count} med det navn).");
                    continue;
                }
                var (id, name, systemName, currentAccountId, currentPaymentKind) = matches[0];

                var target = $"{label} {name}";
                FinancialAccount? account = null;
                // UsableAccount records its own refusal when the number is unknown. An account the
                // category already uses is refused and cleared so it does not produce an empty
                // write.
                if (change.Account is { } number)
                {
                    account = UsableAccount(accounts, number, target, refused);
                    if (account != null && currentAccountId == account.Id)
                    {
                        refused.Add($"{target}: står allerede på {account.Number} {account.DisplayName}.");
                        account = null;
                    }
                }

                BankPaymentKind? paymentKind = null;
                // Only suppliers carry a payment kind. None is rejected like an unknown name, and
                // a kind equal to the current one is refused as already set.
                if (!string.IsNullOrWhiteSpace(change.BankPaymentKind))
                {
                    if (!supplier)
                        refused.Add($"{target}: betalingsmåde findes kun på leverandørkategorier.");
                    else if (!Enum.TryParse<BankPaymentKind>(change.BankPaymentKind.Trim(), ignoreCase: true, out var parsedKind) || parsedKind == BankPaymentKind.None)
                        refused.Add($"{target}: ukendt betalingsmåde '{change.BankPaymentKind}' (FIK, AccountNumber, Cash, ManualBankPayment eller Iban).");
                    else if (parsedKind == currentPaymentKind)
                        refused.Add($"{target}: har allerede betalingsmåden {parsedKind}.");
                    else paymentKind = parsedKind;
                }

                // The change is skipped when neither part survived. If only one part is valid, for
                // example a new payment kind with an unchanged account, just that part is planned.
                if (account == null && paymentKind == null) continue;

                var describe = new List<string>();
                // A category with no current account is shown as "(ingen — samlekontoen)" instead
                // of an account label.
                if (account != null) describe.Add($"konto {(currentAccountId is { } c ? AccountLabel(accounts, c) : "(ingen — samlekontoen)")} → {account.Number} {account.DisplayName}");
                if (paymentKind != null) describe.Add($"betalingsmåde {currentPaymentKind?.ToString() ?? "(ingen)"} → {paymentKind}");

                // Captured by the write lambda along with id, ouId and paymentKind, which are all
                // fixed now, so the write later sends exactly what the preview shows.
                var accountId = account?.Id;
                planned.Add(new PlannedChange(
                    $"{target}: {string.Join("; ", describe)}",
                    () =>
                    {
                        if (supplier)
                        {
                            _modelController.Resolve<ICreditorCategoryApiServiceClient>().UpdateCreditorCategory(new UpdateCreditorCategoryCommand
                            {
                                EntityId = id,
                                OrganizationalUnitId = ouId,
                                ModelUpdates =
                                [
                                    new ChangeCreditorCategoryModelUpdate
                                    {
                                        // A field is wrapped in Optional only when it has a value;
                                        // otherwise the field is set to null.
                                        FinancialAccountId = accountId.HasValue ? Optional.New<int?>(accountId) : null,
                                        BankPaymentKind = paymentKind.HasValue ? Optional.New<BankPaymentKind?>(paymentKind) : null,
                                    },
                                ],
                            }).EnsureSuccess();
                        }
                        else
                        {
                            // The debtor path always wraps accountId. It is never null here,
                            // because a customer change can only be planned through its account.
                            _modelController.Resolve<IDebtorCategoryApiServiceClient>().UpdateDebtorCategory(new UpdateDebtorCategoryCommand
                            {
                                EntityId = id,
                                OrganizationalUnitId = ouId,
                                ModelUpdates = [new ChangeDebtorCategoryModelUpdate { FinancialAccountId = Optional.New<int?>(accountId) }],
                            }).EnsureSuccess();
                        }
                    }));
            }

            // Both category kinds share the same confirm-and-write flow; only the title differs.
            return ApplyFinanceFix(supplier ? "Ret leverandørkategorier" : "Ret kundekategorier", planned, refused, dryRun);
        }

        // One helper for both kinds of category: show, confirm, then write one change at a time
        // so that a failing change does not stop the others.
        private FinanceFixResult ApplyFinanceFix(string title, IReadOnlyList<PlannedChange> planned, IReadOnlyList<string> refused, bool dryRun)
        {
            // The full list of preview texts is returned in every result, including after a write.
            var preview = planned.Select(it => it.Text).ToList();
            // With nothing planned, the refusals still come back so the caller can explain why
            // nothing changed.
            if (planned.Count == 0) return new FinanceFixResult(dryRun, false, "Intet at ændre.", preview, refused);

            // The dry-run message tells the caller to show the list and call again with
            // dryRun=false.
            if (dryRun) return new FinanceFixResult(
                DryRun: true, Applied: false,
                Message: $"Dry run: {planned.Count} ændring(er), intet skrevet. Vis listen for operatøren, og kald igen med dryRun=false når de vil gennemføre.",
                Planned: preview, Refused: refused);

            // Only the confirmation text is cut. With 55 changes it shows 40 lines plus "… og 15
            // mere", while the returned preview keeps all 55.
            const int cap = 40;
            var shown = preview.Count > cap ? preview.Take(cap).Concat([$"… og {preview.Count - cap} mere"]).ToList() : preview;
            var preview2 = $"{title} i {_modelController.ActiveSessionInfo.OrganizationalUnit} ({planned.Count} ændring(er)):\n{string.Join("\n", shown)}";

            // A current PreApproval takes precedence over asking. Otherwise the ConfirmWrite
            // callback is awaited synchronously, and if it is absent the write counts as not
            // confirmed.
            var approval = PreApproval.Current;
            var confirmed = approval != null
                ? approval.Confirm()
                : ConfirmWrite != null && ConfirmWrite(preview2).GetAwaiter().GetResult();
            if (!confirmed) return new FinanceFixResult(false, false, "Ikke bekræftet: intet skrevet.", preview, refused);

            // A new token scope is needed because the planned writes run after SetActorCategories'
            // scope has ended.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var failed = new List<string>();
            foreach (var change in planned)
            {
                // Each write is isolated, so one exception is recorded with that change's text and
                // the remaining writes still run.
                try { change.Write(); }
                catch (Exception e) { failed.Add(change.Text + ": " + e.Message); }
            }
            // For example, 10 planned with 2 failures gives "Skrevet 8, fejlede 2." The failure
            // list is null when everything succeeded.
            int written = planned.Count - failed.Count;
            return new FinanceFixResult(false, true,
                failed.Count == 0 ? $"Skrevet: {written} ændring(er)." : $"Skrevet {written}, fejlede {failed.Count}.",
                preview, refused, failed.Count == 0 ? null : failed);
        }

        /// <summary>
        /// Deleted accounts are dropped first. If two live accounts share a number, the first one
        /// returned wins.
        /// </summary>
        private Dictionary<int, FinancialAccount> LoadFinancialAccountsByNumber(int ouId)
        {
            var all = _modelController.Resolve<IFinancialAccountApiServiceClient>().GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(ouId) });
            return all.UnwrapValues().Where(it => !it.IsDeleted)
                      .GroupBy(it => it.Number).ToDictionary(it => it.Key, it => it.First());
        }

        /// <summary>
        /// Returns null and appends the reason when the number is not in the chart of accounts or
        /// IsErrorAccount flags it. The caller treats null as "no account change".
        /// </summary>
        private static FinancialAccount? UsableAccount(Dictionary<int, FinancialAccount> accounts, int number, string target, List<string> refused)
        {
            if (!accounts.TryGetValue(number, out var account)) { refused.Add($"{target}: konto {number} findes ikke i kontoplanen."); return null; }
            if (IsErrorAccount(account)) { refused.Add($"{target}: konto {number} {account.DisplayName} er selv en fejlkonto."); return null; }
            return account;
        }

        /// <summary>
        /// Null or non-positive ids give "(ingen)". An id missing from the map falls back to
        /// "konto-id N". Lookup is a linear scan because the map is keyed by number.
        /// </summary>
        private static string AccountLabel(Dictionary<int, FinancialAccount> accounts, int? accountId) =>
            accountId is > 0 ? accounts.Values.FirstOrDefault(it => it.Id == accountId) is { } a ? $"{a.Number} {a.DisplayName}" : $"konto-id {accountId}"
            : "(ingen)";

        /// <summary>
        /// Both sides are trimmed and compared case-insensitively. A null display or system name
        /// never matches.
        /// </summary>
        private static bool Matches(string wanted, string? displayName, string? systemName = null) =>
            string.Equals(wanted.Trim(), displayName?.Trim(), StringComparison.OrdinalIgnoreCase)
            || string.Equals(wanted.Trim(), systemName?.Trim(), StringComparison.OrdinalIgnoreCase);

        // Butikkens eget navn og telefon til udskiftning i standardtekster.
        private (string? Name, string? Phone) GetCurrentStoreIdentity(int ouId, List<string> notes)
        {
            // Any failure is logged and yields (null, null), so the placeholder proposals still
            // run without store details.
            try
            {
                var store = _modelController
                    .Resolve<IRepresentativeOfOrganizationalUnitApiServiceClient>()
                    .GetRepresentativeOfOrganizationalUnit(new GetRepresentativeOfOrganizationalUnitRequest
                    {
                        OrganizationalUnitId = ouId,
                        PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Phones,
                    })
                    .UnwrapValue()
                    .GetValueOrDefault();
                if (store is null) return (null, null);

                var name = store.OrganizationFieldset?.OrganizationName;
                // An office phone with a number is preferred; otherwise the first phone with any
                // non-blank number is used.
                var phone = store.Phones?.FirstOrDefault(it => it.Kind == PhoneKind.Office && !string.IsNullOrWhiteSpace(it.Phone?.Number))?.Phone?.Number
                            ?? store.Phones?.FirstOrDefault(it => !string.IsNullOrWhiteSpace(it.Phone?.Number))?.Phone?.Number;
                // Only the phone's absence is noted; a missing name adds no note.
                if (string.IsNullOrWhiteSpace(phone)) notes.Add("Butikken har intet telefonnummer — \"XXXXXXXX\" kan ikke erstattes automatisk.");
                return (name, phone);
            }
            catch (Exception e) { _modelController.Logger.Error($"[template_fix:store] {e}"); return (null, null); }
        }

        // Standardtekster med pladsholder i overskrift eller indhold. Overskriften rettes ikke
        // automatisk; kun indholdet foreslås rettet.
        private IReadOnlyList<SetupChange> ProposeTextSnippetFixes(int ouId, string? storeName, string? storePhone, List<string> notes)
        {
            var client = _modelController.Resolve<ITextSnippetApiServiceClient>();

            var changes = new List<SetupChange>();
            // Pages of 500 up to offset 20,000 allow at most 40 requests, so at most 20,000
            // snippets are scanned.
            const int Page = 500;
            for (int offset = 0; offset < 20_000; offset += Page)
            {
                var entries = client.GetTextSnippetPage(new GetTextSnippetPageRequest
                {
                    OrganizationalUnitId = ouId.ToOptional(),
                    Offset = offset,
                    Count = Page,
                    PropertiesToLoad = TextSnippetProperties.Resources,
                }).UnwrapValue().Entries.ToList();

                foreach (var snippet in entries)
                {
                    // A blank headline is shown as "#id" so the operator can still identify the
                    // snippet.
                    var headline = string.IsNullOrWhiteSpace(snippet.Headline) ? $"#{snippet.Id}" : snippet.Headline;
                    // A placeholder in the headline only produces a note and never a change.
                    if (ContainsPlaceholder(snippet.Headline))
                        notes.Add($"Standardtekst '{headline}': pladsholder i overskriften kan ikke rettes automatisk (kræver kodeændring).");

                    foreach (var resource in snippet.Resources ?? [])
                    {
                        if (!ContainsPlaceholder(resource.Content)) continue;
                        var fixedText = ApplyReplacements(resource.Content!, storeName, storePhone);
                        // A change is proposed only if the replacement actually altered the text,
                        // for example not when the store name or phone needed for it is missing.
                        if (fixedText != resource.Content)
                            changes.Add(new SetupChange("text_snippet", snippet.Id, headline, resource.CultureName, resource.Content!, fixedText));
                    }
                }
                // A page shorter than 500 is taken as the last one, which saves one empty request.
                if (entries.Count < Page) break;
            }
            return changes;
        }

        // Arbejdstypens sluttekst og e-mailens emnelinje.
        private IReadOnlyList<SetupChange> ProposeWorkCardTypeFixes(string? storeName, string? storePhone, List<string> notes)
        {
            // The request sets no organizational unit, unlike the text snippet query.
            var workCardTypes = _modelController
                .Resolve<ISalesOrderTypeApiServiceClient>()
                .GetSalesOrderTypes(new GetSalesOrderTypesRequest())
                .UnwrapValues().ToList();

            var changes = new List<SetupChange>();
            foreach (var type in workCardTypes)
            {
                // The done message and e-mail subject are checked separately, and each yields its
                // own change tagged "message" or "email_subject".
                var message = type.OnDoneMessage?.Message;
                var emailSubject = type.OnDoneMessage?.EmailSubject;
                if (ContainsPlaceholder(message))
                {
                    var fixedText = ApplyReplacements(message!, storeName, storePhone);
                    if (fixedText != message)
                        changes.Add(new SetupChange("work_card_type", type.Id, type.DisplayName, "message", message!, fixedText));
                }
                if (ContainsPlaceholder(emailSubject))
                {
                    var fixedText = ApplyReplacements(emailSubject!, storeName, storePhone);
                    if (fixedText != emailSubject)
                        changes.Add(new SetupChange("work_card_type", type.Id, type.DisplayName, "email_subject", emailSubject!, fixedText));
                }
            }
            return changes;
        }
    }
}
