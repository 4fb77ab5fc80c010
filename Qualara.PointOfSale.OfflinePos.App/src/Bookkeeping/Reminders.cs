/*
 * Lists the debtor entries that are due for a reminder, runs reminders and automatic settlement,
 * emails a reminder's PDF and reads back the reminder history, all for the register's
 * organizational unit. Every public method runs inside registerAccess.Session.CallAsync, resolves
 * the service clients it needs from the container, and unwraps each response with UnwrapValue. The
 * list methods read pages until a short page arrives or the cap is reached. They then resolve
 * actor ids to display names in one batch through NamesAsync, so an unknown actor falls back to
 * its numeric id. EmailAsync expects a PerformedReminder produced by PerformAsync or HistoryAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Reports.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Debitorposter klar til rykker (sammenfattet pr. debitor) samt afvikling mod Sapera:
/// kør rykkeren (ReminderOperation/PerformReminder) og send den tilhørende PDF med Saperas
/// rykkeropsætning (e-mail i debitoren). Historik og kvittering
/// hentes på ReminderOperation-API'erne.
/// </summary>
public sealed class Reminders
{
    /// <summary>
    /// Supplies the session used for every remote call and the organizational unit id that scopes
    /// the queries, the sender settings and the outgoing mail.
    /// </summary>
    private readonly RegisterAccess registerAccess;
    /// <summary>
    /// Used twice in EmailAsync: to look up the reminder report by tag and as the context tag on
    /// the attachment, so both must refer to the same tag.
    /// </summary>
    public const string ReportTag = "Accounting.Reminders";
    private const int PageSize = 100;
    /// <summary>
    /// Caps the paging loops: offsets run 0, 100, … 400, so at most five pages and 500 rows are
    /// read, even when the server has more.
    /// </summary>
    private const int MaxListed = 500;

    public Reminders(RegisterAccess access) => registerAccess = access;

    /// <summary>
    /// Reads the due entries page by page, names the debtors, and returns them sorted by next
    /// reminder date, with entries that have no date last because null is replaced by
    /// DateTimeOffset.MaxValue.
    /// </summary>
    public async Task<IReadOnlyList<DueReminder>> DueAsync() => await registerAccess.Session.CallAsync(async clients =>
    {
        var entries = new List<DueDebtorEntriesModel>();
        int offset = 0;
        while (offset < MaxListed)
        {
            var result = (await clients.Resolve<IReminderOperationApiServiceAsyncClient>().GetDueDebtorEntriesPageAsync(new GetDueDebtorEntriesPageRequest
            {
                Offset = offset,
                Count = PageSize,
                Filter = new DueDebtorEntriesFilter { OrganizationalUnitIds = new List<int> { registerAccess.OrganizationalUnitId } },
            })).UnwrapValue();
            entries.AddRange(result.Entries);
            // A page shorter than PageSize is the last one. For example, 230 entries arrive as
            // pages of 100, 100 and 30, and the third page ends the loop. An exact multiple of 100
            // costs one extra request that returns an empty page.
            if (result.Entries.Count < PageSize) break;
            offset += PageSize;
        }
        var names = await NamesAsync(clients, entries.Select(it => it.ActorId));
        // A blank invoice identifier becomes null, so callers only need to check for null.
        return entries.Select(it => new DueReminder(it.MaxEntryId, names.GetValueOrDefault(it.ActorId) ?? $"{it.ActorId}", it.AppendixNumber,
                string.IsNullOrWhiteSpace(it.InvoiceIdentifier) ? null : it.InvoiceIdentifier, it.FinancialDate, it.InitialDueDate, it.NextReminderDate,
                it.Amount, it.RemainingAmount, it.CurrentReminderKind, it.HasLaterUnsettledPayment)
            {
                ActorId = it.ActorId,
            })
            .OrderBy(it => it.NextReminderDate ?? DateTimeOffset.MaxValue).ToList();
    }, "DueAsync");

    /// <summary>
    /// Runs automatic settlement in the given mode and returns only the failures as "name: error"
    /// strings, or just the name when there is no error text. An empty list means no actor result
    /// reported a failure, and a null result list counts as empty.
    /// </summary>
    public async Task<IReadOnlyList<string>> SettleAllAsync(DueEntriesAutomaticSettlementMode mode) => await registerAccess.Session.CallAsync(async clients =>
    {
        var result = (await clients.Resolve<IReminderOperationApiServiceAsyncClient>().PerformDueEntriesAutomaticSettlementAsync(
            new PerformDueEntriesAutomaticSettlementCommand
            {
                Mode = mode,
            })).UnwrapValue();

        var failed = (result.AutomaticSettlementActorResults ?? new List<PerformAutomaticSettlementActorResult>())
            .Where(it => !it.IsSuccess).ToList();
        var names = await NamesAsync(clients, failed.Select(it => it.ActorId));
        return failed.Select(it => (names.GetValueOrDefault(it.ActorId) ?? $"{it.ActorId}") + (string.IsNullOrWhiteSpace(it.Error) ? "" : ": " + it.Error)).ToList();
    }, "SettleAllAsync");

    /// <summary>
    /// Afvik rykkeren for de valgte debitorer (entry-id'er). Returnerer de afviklede
    /// rykkere (til kortet + PDF) og en besked, hvis der ingen rykkere er, eller rykkeropsætningen mangler.
    /// </summary>
    public async Task<(IReadOnlyList<PerformedReminder> Performed, string? Notice)> PerformAsync(IReadOnlyList<int> entryIds) => await registerAccess.Session.CallAsync<(IReadOnlyList<PerformedReminder> Performed, string? Notice)>(async clients =>
    {
        // Only the given entry ids are included. The result kind decides whether reminders, a
        // notice or nothing is returned.
        var result = (await clients.Resolve<IReminderOperationApiServiceAsyncClient>().PerformReminderAsync(new PerformReminderCommand
        {
            IdsToInclude = entryIds.ToOptional(),
        })).UnwrapValue();

        switch (result.Kind)
        {
            case ExecuteReminderResultKind.NothingToProcess:
                return (Array.Empty<PerformedReminder>(), Texts.L("Der er ingen rykkere at køre for de valgte."));
            case ExecuteReminderResultKind.MissingSetup:
                // Joins the units that lack a reminder draft with those that lack a fee account,
                // and lists each display name once even when a unit lacks both.
                var missing = (result.OrganizationalUnitsWithMissingReminderDraft ?? new List<EntityDescriptor>())
                    .Concat(result.OrganizationalUnitsWithMissingReminderFeeAccount ?? new List<EntityDescriptor>())
                    .Select(it => it.DisplayValue).Distinct().ToList();
                return (Array.Empty<PerformedReminder>(), Texts.LF("Rykkeropsætningen mangler (rykkerkladde eller gebyrkonto) for: {0}", string.Join(", ", missing)));
            case ExecuteReminderResultKind.Success:
            {
                var operations = result.PerformedReminders ?? new List<DebtorReminderOperation>();
                // Success returns a null notice. Each operation's entry count and the reminder
                // kind of its first entry feed the card.
                var names = await NamesAsync(clients, operations.Select(it => it.ActorId));
                return (operations.Select(it => new PerformedReminder(it.Id, it.ActorId, names.GetValueOrDefault(it.ActorId) ?? $"{it.ActorId}",
                    it.Entries?.Count ?? 0, it.Entries?.FirstOrDefault()?.ReminderKind)).ToList(), null);
            }
            default:
                // A result kind not handled above throws instead of returning an empty result.
                throw ExhaustiveMatch.Failed(result.Kind);
        }
    }, "PerformAsync");

    /// <summary>Send den tilhørende PDF (Saperas rykkerrapport) pr. mail med Saperas rykkeropsætning i debitoren; returnerer e-mail-adressen.</summary>
    public async Task<string> EmailAsync(PerformedReminder reminder) => await registerAccess.Session.CallAsync(async clients =>
    {
        // Replaces only the %DebtorName% placeholder in the configured subject and body, using the
        // display name the reminder already carries.
        string Fill(string text) => text.Replace("%DebtorName%", reminder.Debtor);

        // The reminder setup may be missing entirely. A missing setup, subject or body stops the
        // send before any further calls.
        var setup = (await clients.Resolve<IReminderSetupApiServiceAsyncClient>().GetReminderSetupAsync(new GetReminderSetupRequest())).UnwrapValue().GetValueOrDefault();
        if (string.IsNullOrWhiteSpace(setup?.EmailSubject) || string.IsNullOrWhiteSpace(setup.EmailBody))
            throw new InvalidOperationException(Texts.L("Rykkeropsætningen i Sapera har ingen e-mail (emne og tekst)."));

        // Loads the debtor again to get its current email addresses. An empty result means the
        // actor was removed and fails the send.
        var actors = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
        {
            Ids = new List<int> { reminder.ActorId },
            PropertiesToLoad = ActorProperties.Emails | ActorProperties.FieldSet,
        })).UnwrapValue();
        var emails = (actors.FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Debitoren findes ikke længere i Sapera."))).Emails
            ?? new List<ActorEmail>();
        // Address preference: an Invoice email first, then Primary, then whatever email comes first.
        var debtorEmail = emails.FirstOrDefault(it => it.Kind == EmailKind.Invoice)
            ?? emails.FirstOrDefault(it => it.Kind == EmailKind.Primary)
            ?? emails.FirstOrDefault();
        var debtorAddress = debtorEmail?.Email?.Address;
        if (string.IsNullOrWhiteSpace(debtorAddress))
            throw new InvalidOperationException(Texts.LF("{0} har ingen e-mail i Sapera.", reminder.Debtor));

        // Sender settings are read at the organizational unit level, so each store can use its own
        // sender.
        var settings = (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
        {
            CategorySystemName = "ReportsCategory",
            SettingSystemNames = new List<string> { "GeneralSenderEmail", "GeneralSenderDisplayName" },
            LevelId = new LevelId { Id = registerAccess.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" },
        })).UnwrapValue();

        var fromEmail = settings.FirstOrDefault(it => it.SystemName == "GeneralSenderEmail")?.StringValue;
        if (string.IsNullOrWhiteSpace(fromEmail))
            throw new InvalidOperationException(Texts.L("Butikken har ingen afsender-e-mail i Sapera (Indstillinger → Økonomi → Rapporter → Generel afsender-e-mail)."));
        // The display name is optional. When it is blank, the sender address is also used as the
        // name.
        var fromName = settings.FirstOrDefault(it => it.SystemName == "GeneralSenderDisplayName")?.StringValue;

        var reports = (await clients.Resolve<IReportApiServiceAsyncClient>().GetReportsByTagNameAsync(new GetReportsByTagNameRequest { SystemName = ReportTag })).UnwrapValue();
        // When several reports carry the tag, the first one returned is used.
        var report = reports.FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Sapera har ingen rykkerrapport."));

        var result = (await clients.Resolve<IEmailApiServiceAsyncClient>().SendEmailWithAttachmentsAsync(new SendEmailWithAttachmentsCommand
        {
            Message = new MessageInfo
            {
                From = new EmailAndName(fromEmail, string.IsNullOrWhiteSpace(fromName) ? fromEmail : fromName),
                To = new List<EmailAndName> { new(debtorAddress, reminder.Debtor, reminder.ActorId) },
                Subject = Fill(setup.EmailSubject),
                HtmlBody = Fill(setup.EmailBody),
                OrganizationalUnitId = registerAccess.OrganizationalUnitId,
            },
            ReportAttachments = new List<ReportAttachmentSource>
            {
                new()
                {
                    // The report receives the reminder operation id as selectedEntityId, so the
                    // PDF is rendered for that one operation.
                    ReportId = report.Id,
                    FileName = Texts.LF("Rykker {0}.pdf", reminder.Debtor),
                    ContextTagSystemName = ReportTag,
                    Parameters = new[] { new ReportParameterValue { Name = "selectedEntityId", Value = new ParameterValue { ParameterKind = ReportParameterKind.Integer, IntValue = reminder.Id } } },
                },
            },
        })).UnwrapValue();
        // Any kind other than Sent counts as a failure. The server's error text is preferred over
        // the generic message.
        if (result.Kind != SendEmailKind.Sent)
            throw new InvalidOperationException(string.IsNullOrWhiteSpace(result.Error) ? Texts.L("Sapera kunne ikke sende mailen.") : result.Error);
        // The caller gets back the address actually used, so it can tell the user where the mail
        // went.
        return debtorAddress;
    }, "EmailAsync");

    /// <summary>Kvitteringslisten: afviklede rykkere på denne organisatoriske enhed.</summary>
    public async Task<IReadOnlyList<PerformedReminder>> HistoryAsync() => await registerAccess.Session.CallAsync(async clients =>
    {
        // Pages through the operations the same way as DueAsync, with the same 500-row cap.
        var operations = new List<DebtorReminderOperation>();
        int offset = 0;
        while (offset < MaxListed)
        {
            var result = (await clients.Resolve<IReminderOperationApiServiceAsyncClient>().GetDebtorReminderOperationsPageAsync(
                new GetDebtorReminderOperationsPageRequest
                {
                    Offset = offset,
                    Count = PageSize,
                    OrganizationalUnitIds = new List<int> { registerAccess.OrganizationalUnitId },
                })).UnwrapValue();
            operations.AddRange(result.Entries);
            if (result.Entries.Count < PageSize) break;
            offset += PageSize;
        }
        var names = await NamesAsync(clients, operations.Select(it => it.ActorId));
        // Returns the newest operations first. Appendix numbers skip entries without an appendix
        // and are listed once each in ascending order; for example, entries with 7, none, 3 and 7
        // give [3, 7].
        return operations.OrderByDescending(it => it.ExecutedAt)
            .Select(it => new PerformedReminder(it.Id, it.ActorId, names.GetValueOrDefault(it.ActorId) ?? $"{it.ActorId}", it.Entries?.Count ?? 0,
                it.Entries?.FirstOrDefault()?.ReminderKind)
            {
                ExecutedAt = it.ExecutedAt,
                AppendixNumbers = (it.Entries ?? new List<DebtorReminderOperationEntry>())
                    .Select(entry => entry.ReminderAppendix?.AppendixNo).OfType<int>().Distinct().Order().ToList(),
            }).ToList();
    }, "HistoryAsync");

    /// <summary>
    /// Builds an actor id to name map in one request. Duplicate ids are removed first, and an empty
    /// id list returns an empty map without calling the service. Actors the service does not return
    /// are simply absent, and callers then show the id.
    /// </summary>
    private static async Task<Dictionary<int, string>> NamesAsync(
        Qualara.Core.Container.IAppContainer clients, IEnumerable<int> actorIds)
    {
        var ids = actorIds.Distinct().ToList();
        if (ids.Count == 0) return new Dictionary<int, string>();
        var actors = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(new GetActorsRequest
        {
            Ids = ids,
            PropertiesToLoad = ActorProperties.FieldSet,
        })).UnwrapValue();
        return actors.ToDictionary(it => it.Id, ActorName);
    }

    /// <summary>
    /// Chooses the organization name first, then the trimmed first and last name, then ActorText,
    /// then the id. For example, a person with no first name and last name "Hansen" gives "
    /// Hansen", which trims to "Hansen".
    /// </summary>
    private static string ActorName(Actor actor)
    {
        var org = actor.OrganizationFieldset?.OrganizationName;
        var person = (actor.PersonFieldset?.FirstName + " " + actor.PersonFieldset?.LastName).Trim();
        return string.IsNullOrWhiteSpace(org) ? (person.Length > 0 ? person : actor.ActorText ?? $"{actor.Id}") : org;
    }
}
