/*
 * Runs read-only setup checks against the active organizational unit's services and collects each
 * check's result item into a report. It also holds a two-step write path that previews, then
 * applies, replacements for template placeholders. Each public Run method opens a token scope from
 * the active session before calling services, and Report turns the items into a summary with ok
 * and not-ok counts. ProposeTemplateFix stores its proposal in _pendingTemplateFix, which
 * ApplyTemplateFix reads and then clears, so apply only works after a propose call. RunHealthCheck
 * chooses between a SQL-based check and a data-API check depending on administrator rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Ai {

    public sealed partial class SetupAssistantTools : ISetupAssistantTools {

        /// <summary>
        /// Flags work card types whose on-done message body or email subject still contains a
        /// template placeholder; a type with no on-done message passes because the null text is not
        /// a match.
        /// </summary>
        private SetupCheckItem CheckWorkCardTypes() => Safe("work_card_types", "Arbejdskorttyper", () => {
            var types = _modelController.Resolve<ISalesOrderTypeApiServiceClient>()
                .GetSalesOrderTypes(new GetSalesOrderTypesRequest()).UnwrapValues()
                .ToList();
            // An empty list is reported as ok rather than as a warning.
            if (types.Count == 0)
                return Ok("work_card_types", "Arbejdskorttyper", "Ingen arbejdskorttyper oprettet.");

            // The warning lists display names, so a type with placeholders in both the body and
            // the subject appears once.
            var withPlaceholders = types
                .Where(it => ContainsPlaceholder(it.OnDoneMessage?.Message) || ContainsPlaceholder(it.OnDoneMessage?.EmailSubject))
                .Select(it => it.DisplayName)
                .ToList();
            if (withPlaceholders.Count == 0)
                return Ok("work_card_types", "Arbejdskorttyper", $"{types.Count} arbejdskorttyper, ingen ikke-erstattede pladsholdere.");
            return Warning("work_card_types", "Arbejdskorttyper",
                $"{withPlaceholders.Count} arbejdskorttype(r) indeholder stadig \"Kundenavn\"/\"XXXXXXXX\".",
                withPlaceholders);
        });

        /// <summary>Læser skabelonteksterne funktionerne sender ud med (mails, bon og etiketter), og verificerer
        /// at der ikke stadig står firmanavnet eller skabelonens pladsholder et sted. Hvis de ikke er erstattet,
        /// sender funktionerne dem ud til kunden med det gennemgående rundt om i stedet for butikkens eget navn.</summary>
        private SetupCheckItem CheckTemplateSettings(int ouId) => Safe("template_settings", "Skabelontekster i indstillinger", () => {
            // Only settings that LoadTemplateSettings actually returned are checked, so a category
            // whose request failed adds no problems and no count.
            var values = LoadTemplateSettings(ouId);

            var problems = new List<string>();
            // The conditions are checked in order and each template reports at most one problem:
            // placeholder first, then the template company name, then default English text.
            foreach (var (template, setting) in values) {
                var value = setting.StringValue;
                if (ContainsPlaceholder(value))
                    problems.Add($"{template.Kind}: indeholder stadig skabelonens pladsholder (\"Kundenavn\"/\"XXXXXXXX\").");
                else if (Contains(value, TemplateCompany))
                    problems.Add($"{template.Kind}: indeholder skabelonfirmaets navn \"{TemplateCompany}\".");
                else if (IsDefaultLevel(setting.Level) && value is not null && EnglishText.IsMatch(value))
                    problems.Add($"{template.Kind}: kun Saperas engelske standardtekst. Bruges funktionen, får kunderne den på engelsk.");
            }

            if (problems.Count == 0)
                return Ok("template_settings", "Skabelontekster i indstillinger", $"{values.Count} skabelontekster (mails, bon, etiketter), ingen pladsholdere eller standardtekster tilbage.");
            return Warning("template_settings", "Skabelontekster i indstillinger",
                $"{problems.Count} skabelontekst(er) i indstillingerne skal rettes. Pladsholdere rettes med propose_template_fix; resten i Sapera under Indstillinger.",
                problems);
        });

        /// <summary>Henter skabelonteksterne for OU'et med én forespørgsel pr. kategori.</summary>
        private List<((string Category, string System, string Kind) Template, SettingValue Value)> LoadTemplateSettings(int ouId) {
            // Templates are grouped by category so one GetSettingValues call covers every setting
            // name in that category.
            var api = _modelController.Resolve<ISettingsApiServiceClient>();
            var levelId = new LevelId { Id = ouId, TypeSystemName = "OrganizationalUnit" };
            var values = new List<((string, string, string), SettingValue)>();
            foreach (var group in TemplateSettings.GroupBy(it => it.Category)) {
                // A failing category is logged and skipped, so the checks further on see fewer
                // values instead of an exception.
                try {
                    var response = api.GetSettingValues(new GetSettingValuesRequest {
                        CategorySystemName = group.Key,
                        SettingSystemNames = group.Select(it => it.System).ToList(),
                        LevelId = levelId,
                    }).UnwrapValue();

                    foreach (var template in group) {
                        // Returned values are matched to templates by system name. A requested
                        // setting that is absent from the response is left out of the result.
                        var value = response.FirstOrDefault(it => it.SystemName == template.System);
                        if (value is not null) values.Add((template, value));
                    }
                } catch (Exception ex) {
                    _modelController.Logger.Error($"[template_settings:{group.Key}] {ex.Message}");
                }
            }
            return values;
        }

        /// <summary>
        /// A missing level counts as the default level, so a value with no level info can still
        /// trigger the English-text warning.
        /// </summary>
        private static bool IsDefaultLevel(SettingLevel? level) =>
            level is null || level.Id?.TypeSystemName == "DefaultValues";

        /// <summary>Er en skabelons pladsholder stadig at finde?</summary>
        private static bool ContainsPlaceholder(string? text) =>
            text is not null && TemplatePlaceholders.Any(p => text.Contains(p, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Checks that an email of the given kind has a non-blank address; a null Emails collection
        /// yields false.
        /// </summary>
        private static bool HasEmail(Actor actor, EmailKind kind) =>
            actor.Emails is { } e && e.Any(it => it.Kind == kind && !string.IsNullOrWhiteSpace(it.Email?.Address));

        /// <summary>
        /// Same rule as HasEmail, but for phone numbers of the given kind.
        /// </summary>
        private static bool HasPhone(Actor actor, PhoneKind kind) =>
            actor.Phones is { } p && p.Any(it => it.Kind == kind && !string.IsNullOrWhiteSpace(it.Phone?.Number));


        public SetupCheckReport RunUsersCheck() {
            // The scope is disposed when the method returns, after both checks have run.
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            return Report(new[] { CheckUsers(), CheckGroups() });
        }

        /// <summary>
        /// Excludes deleted users, ids -1 and 1, and built-in names compared without case. For
        /// example, "Admin" is filtered out the same way as "admin".
        /// </summary>
        private SetupCheckItem CheckUsers() => Safe("users", "Brugere", () => {
            var builtInNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "system", "admin", "guest", "AgentUser", "testadmin" };
            var users = _modelController.Resolve<IUserApiServiceClient>()
                .GetAllUsers(new GetAllUsersRequest()).UnwrapValue()
                .Where(it => !it.IsDeleted && it.Id != -1 && it.Id != 1 && !builtInNames.Contains(it.Name))
                .ToList();
            // Having no real users is the one case here that produces a warning; the groups and
            // inbox checks report ok even when nothing is configured.
            if (users.Count == 0)
                return Warning("users", "Brugere", "Ingen brugere oprettet ud over de indbyggede — kasse-/adm-brugere mangler måske endnu.");
            // Shows the display name, or the login name when the display name is blank, and caps
            // the list at 25 entries while the count covers all users.
            return Ok("users", "Brugere", $"{users.Count} bruger(e) oprettet.", users.Select(it => string.IsNullOrWhiteSpace(it.DisplayName) ? it.Name : it.DisplayName).Take(25).ToList());
        });

        private SetupCheckItem CheckGroups() => Safe("groups", "Grupper", () => {
            var groups = _modelController.Resolve<IGroupApiServiceClient>()
                .GetGroups(new GetGroupsRequest()).UnwrapValue()
                .Where(it => !it.IsDeleted && !it.IsSystem)
                .ToList();
            if (groups.Count == 0)
                return Ok("groups", "Grupper", "Kun indbyggede grupper — ingen egne sikkerhedsgrupper oprettet endnu (relevant ved flere OU'er).");
            return Ok("groups", "Grupper", $"{groups.Count} egne sikkerhedsgrupper oprettet.", groups.Select(it => string.IsNullOrWhiteSpace(it.DisplayName) ? it.Name : it.DisplayName).Take(25).ToList());
        });

        public SetupCheckReport RunDigitalInboxCheck() {
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            return Report(new[] { CheckDigitalInbox(_modelController.ActiveSessionInfo.OrganizationalUnitId) });
        }

        private SetupCheckItem CheckDigitalInbox(int ouId) => Safe("digital_inbox", "Digital Indbakke", () => {
            // GetValueOrDefault turns an absent inbox into null, which is treated as "not
            // configured" rather than as an error.
            var inbox = _modelController.Resolve<IIncomingEmailInboxApiServiceClient>()
                .GetIncomingEmailInboxByOrganizationalUnit(new GetIncomingEmailInboxByOrganizationalUnitRequest { OrganizationalUnitId = ouId })
                .UnwrapValue().GetValueOrDefault();
            if (inbox is null)
                return Ok("digital_inbox", "Digital Indbakke", "Ikke konfigureret — kun relevant hvis kunden bruger Digital Indbakke.");
            return Ok("digital_inbox", "Digital Indbakke", $"Konfigureret: {inbox.UserName} @ {inbox.Host}:{inbox.Port} (SSL: {(inbox.UseSsl ? "ja" : "nej")}).");
        });

        /// <summary>
        /// Interne overførsler: kunde/leverandør-nummer 962330000 i begge kartoteker, plus kladder med "overfør".
        /// </summary>
        public SetupCheckReport RunInternalTransferCheck() {
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            // The OU id is read once and only used by the journal check; the actor checks look up
            // the fixed transfer number regardless of OU.
            int ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            return Report(new[] {
                CheckInternalTransferActor("Customer", "Intern overførsel — kunde", "internal_transfer_customer"),
                CheckInternalTransferActor("Supplier", "Intern overførsel — leverandør", "internal_transfer_supplier"),
                CheckInternalTransferJournals(ou) });
        }

        private SetupCheckItem CheckInternalTransferActor(string roleSystemName, string title, string area) =>
            Safe(area, title, () => {
                // The actor counts as enabled only if at least one returned result both succeeded
                // and has ResultCode Success. Both outcomes are reported as ok, so this check
                // never adds a warning.
                var actors = ActorIdentifiers.GetActorsByIdentifiersCompat(_modelController.Resolve<IActorApiServiceClient>(), new GetActorsByIdentifiersRequest {
                    RoleSystemName = roleSystemName,
                    Identifiers = new[] { InternalTransferActorNumber },
                    PropertiesToLoad = ActorProperties.FieldSet,
                }).UnwrapValue();
                if (actors.Any(it => it.IsSuccess() && it.ResultCode == GetResultCode.Success))
                    return Ok(area, title, $"Aktiveret (nr. {InternalTransferActorNumber}).");
                return Ok(area, title, $"Ikke aktiveret (nr. {InternalTransferActorNumber}) — kun relevant hvis interne overførsler bruges.");
            });

        private SetupCheckItem CheckInternalTransferJournals(int ouId) => Safe("internal_transfer_journals", "Interne overførselskladder", () => {
            var drafts = _modelController.Resolve<IDraftApiServiceClient>()
                .GetAllDrafts(new GetAllDraftsRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapValue();
            // A null display name is treated as empty, and "overfør" is matched without case
            // anywhere in the name.
            var transfer = drafts.Where(it => !it.IsDeleted && (it.DisplayName ?? "").Contains("overfør", StringComparison.OrdinalIgnoreCase)).ToList();
            if (transfer.Count == 0)
                return Ok("internal_transfer_journals", "Interne overførselskladder", "Ingen kladder med 'overfør' i navnet — kun relevant hvis interne overførsler bruges.");
            return Ok("internal_transfer_journals", "Interne overførselskladder", $"{transfer.Count} overførselskladde(r) fundet.", transfer.Select(it => it.DisplayName).ToList());
        });

        
        public SetupCheckReport RunFullSetupCheck() {
            // Each Run call opens its own token scope and builds its own report. Only their items
            // are kept, and the counts are recomputed over the combined list.
            var groups = new[] { RunFinanceCheck(), RunStoreCheck(), RunUsersCheck(), RunDigitalInboxCheck(), RunInternalTransferCheck() };
            // The OU label comes from the first group, the finance check, on the assumption that
            // every group names the same unit.
            string ou = groups[0].OrganizationalUnit;
            var all = groups.SelectMany(it => it.Items).ToList();
            int ok = all.Count(it => it.Status == "ok");
            return new SetupCheckReport(ou, ok, all.Count - ok, all);
        }


        private SetupCheckReport Report(IReadOnlyList<SetupCheckItem> items) {
            // Falls back to the numeric OU id when the session has no OU name, so the label is
            // never blank.
            string label = !string.IsNullOrWhiteSpace(_modelController.ActiveSessionInfo.OrganizationalUnit)
                ? _modelController.ActiveSessionInfo.OrganizationalUnit
                : _modelController.ActiveSessionInfo.OrganizationalUnitId.ToString();
            // Anything whose status is not exactly "ok" counts as not ok. For example, 3 items
            // with one warning give ok = 2 and 1 not ok.
            int ok = items.Count(it => it.Status == "ok");
            return new SetupCheckReport(label, ok, items.Count - ok, items);
        }

        // ------------------------------------------------------------------
        // Write path: preview -> caller confirmation -> apply.
        // ------------------------------------------------------------------
        public SetupChangeProposal ProposeTemplateFix() {
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            int ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            var notes = new List<string>();

            // The store's name replaces "Kundenavn", and its phone value is used as the
            // replacement for "XXXXXXXX" (held in the variable manager).
            var identity = GetCurrentStoreIdentity(ou, notes);
            string? company = identity.Name;
            string? manager = identity.Phone;

            var changes = new List<SetupChange>();
            // Without a store name no changes are proposed at all, even if a phone value exists.
            // Only a note explaining why is returned.
            if (!string.IsNullOrWhiteSpace(company)) {
                changes.AddRange(ProposeTextSnippetFixes(ou, company!, manager, notes));
                changes.AddRange(ProposeWorkCardTypeFixes(company!, manager, notes));
                changes.AddRange(ProposeSettingFixes(ou, company!, manager, notes));
            } else {
                notes.Add("Kunne ikke finde butikkens navn for OU'et — kan ikke foreslå erstatninger automatisk.");
            }

            // The "XXXXXXXX" part of the summary is included only when a replacement phone value
            // exists.
            var summary = changes.Count == 0
                ? "Ingen ikke-erstattede pladsholdere fundet der kan rettes automatisk."
                : $"{changes.Count} tekst(er) rettes: \"Kundenavn\" → \"{company}\"" +
                  (string.IsNullOrWhiteSpace(manager) ? "" : $", \"XXXXXXXX\" → \"{manager}\"") + ".";

            // Overwrites any earlier proposal. Notes become null when empty so callers can tell
            // "no notes" apart from an empty list.
            _pendingTemplateFix = new SetupChangeProposal(summary, changes, notes.Count == 0 ? null : notes);
            return _pendingTemplateFix;
        }

        public SetupApplyResult ApplyTemplateFix() {
            var proposal = _pendingTemplateFix;
            // A proposal with zero changes is treated like no proposal.
            if (proposal is null || proposal.Changes.Count == 0)
                return new SetupApplyResult(false, 0, 0, "Intet forslag at anvende — kør propose_template_fix først.");

            // The caller's confirmation delegate is awaited synchronously. When no delegate is
            // set, writing is refused, the pending proposal is kept, and every change is reported
            // as not applied.
            if (ConfirmWrite is null || !ConfirmWrite(proposal.Summary).GetAwaiter().GetResult())
                return new SetupApplyResult(false, 0, proposal.Changes.Count, "Ikke bekræftet — ingen ændringer skrevet.");

            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

            int ou = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            int applied = 0;
            int failed = 0;
            var errors = new List<string>();

            // Changes are grouped per text snippet so one update command carries every culture for
            // that snippet. The change's Field holds the culture name. For example, two culture
            // changes on snippet 17 send one command and add 2 to applied or failed.
            foreach (var group in proposal.Changes.Where(it => it.EntityKind == "text_snippet").GroupBy(it => it.EntityId)) {
                try {
                    var command = new UpdateTextSnippetCommand { EntityId = group.Key, OrganizationalUnitId = ou };
                    foreach (var change in group)
                        command.ModelUpdates.Add(new TextSnippetResourceModelUpdate { CultureName = change.Field, Content = change.After });
                    _modelController.Resolve<ITextSnippetApiServiceClient>().UpdateTextSnippet(command).EnsureSuccess();
                    // Counting is per change, not per command, so a failed group adds its full
                    // size to failed.
                    applied += group.Count();
                } catch (Exception ex) {
                    failed += group.Count();
                    errors.Add($"Standardtekst #{group.Key}: {ex.Message}");
                }
            }

            // Work card type changes are grouped the same way, one command per type. Only the
            // fields "message" and "email_subject" are mapped, but every change in the group is
            // counted.
            foreach (var group in proposal.Changes.Where(it => it.EntityKind == "work_card_type").GroupBy(it => it.EntityId)) {
                try {
                    var update = new SalesOrderTypeOnDoneMessageUpdate();
                    foreach (var change in group) {
                        if (change.Field == "message") update.Message = change.After.ToOptionalNullableRefType();
                        else if (change.Field == "email_subject") update.EmailSubject = change.After.ToOptionalNullableRefType();
                    }
                    var command = new UpdateSalesOrderTypeCommand { EntityId = group.Key };
                    command.ModelUpdates.Add(update);
                    _modelController.Resolve<ISalesOrderTypeApiServiceClient>().UpdateSalesOrderType(command).EnsureSuccess();
                    applied += group.Count();
                } catch (Exception ex) {
                    failed += group.Count();
                    errors.Add($"Arbejdskorttype #{group.Key}: {ex.Message}");
                }
            }

            // Setting changes are written one at a time. Field holds "category|setting", and
            // EntityId is used as the OU level id.
            foreach (var change in proposal.Changes.Where(it => it.EntityKind == "setting")) {
                try {
                    var parts = change.Field.Split('|');
                    var setting = _modelController.Resolve<ISettingsApiServiceClient>();
                    setting.SetSettingValue(new SetSettingValueCommand {
                        CategorySystemName = parts[0],
                        SettingSystemName = parts[1],
                        LevelId = new LevelId { Id = change.EntityId, TypeSystemName = "OrganizationalUnit" },
                        ModelUpdates = [new SetStringSettingValueModelUpdate { Value = change.After }],
                    }).EnsureSuccess();
                    applied++;
                } catch (Exception ex) {
                    failed++;
                    errors.Add($"Indstilling {change.EntityName}: {ex.Message}");
                }
            }

            // The proposal is cleared even after partial failures, so a retry needs a new
            // propose_template_fix call.
            _pendingTemplateFix = null;
            // The record count is the number of distinct EntityId values across all change kinds.
            // For example, three changes on snippet 5 plus one setting at OU 12 count as 2
            // records.
            var message = failed == 0
                ? $"Anvendt: {applied} ændring(er) skrevet til {proposal.Changes.Select(it => it.EntityId).Distinct().Count()} post(er)."
                : $"Anvendt {applied}, fejlede {failed}.";
            return new SetupApplyResult(true, applied, failed, message, errors.Count == 0 ? null : errors);
        }

        public HealthCheckReport RunHealthCheck() {
            // Non-administrators always get the data-API check.
            if (!_modelController.Model.IsAdministrator)
                return SaperaDataHealthCheckApi.Run(_modelController, _modelController.Model.CancellationToken);
            var sql = RunSqlHealthCheck();
            // For administrators, the SQL result is returned if the SQL check ran. It is also
            // returned if it failed for any reason other than the missing connection-string
            // setting. Only that specific missing setting falls back to the data-API check.
            return sql.Ran || sql.MissingSetting != "SaperaConnectionString"
                ? sql
                : SaperaDataHealthCheckApi.Run(_modelController, _modelController.Model.CancellationToken);
        }
    }
}
