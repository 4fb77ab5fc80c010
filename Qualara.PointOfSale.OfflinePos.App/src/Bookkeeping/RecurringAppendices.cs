/*
 * Wraps a remote recurring-appendix service for the point-of-sale app: it lists, loads, saves,
 * pauses, copies, deletes, runs and skips templates, and reads their occurrences. Every remote
 * call goes through access.Session.CallAsync with a resolved
 * IRecurringAppendixApiServiceAsyncClient, and every reply is unwrapped with UnwrapValue. GetAsync
 * and FromAppendixAsync fill RecurringTemplateForm and RecurringLineForm objects and name their
 * actors through PostingDrafts. SaveAsync turns an edited form back into one batch of model
 * updates built by Change, AddLine and ChangeLine. Running a template can take several calls:
 * RunAsync may return a question, the caller answers by calling again with a confirmation flag,
 * and queued runs are polled by WaitForRunAsync.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Online;
using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

/// <summary>Tilbagevendende bilag (<see cref="RecurringAppendixTemplate" />) via den centrale regnskabstjeneste: skabeloner med kladde, periode og dato, og deres forekomster.</summary>
public sealed class RecurringAppendices(RegisterAccess access)
{
    /// <summary>
    /// Page size for both the template listing and the occurrence listing.
    /// </summary>
    const int PageSize = 100;
    /// <summary>
    /// Caps the offset, not the count, so ListAsync makes at most five requests (offsets 0, 100,
    /// 200, 300, 400) and returns at most 500 templates.
    /// </summary>
    const int MaxListed = 500;

    /// <summary>Skabelonerne, hentet side for side, sorteret efter navn.</summary>
    public async Task<IReadOnlyList<RecurringTemplateSummary>> ListAsync()
    {
        // Everything inside runs as one session call, so all pages and the sorting happen within a
        // single CallAsync.
        var all = await access.Session.CallAsync(async clients =>
        {
            // Collects every page before sorting, so the name order covers all fetched templates,
            // not each page on its own.
            var entries = new List<RecurringAppendixTemplate>();
            var offset = 0;
            // Stops when a page is short or the offset reaches MaxListed. For 230 templates, pages
            // of 100, 100 and 30 are read and the short third page ends the loop. For exactly 100
            // templates, a second request returns an empty page, which also counts as short.
            while (offset < MaxListed)
            {
                var page = (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixTemplatePageAsync(new GetRecurringAppendixTemplatePageRequest
                {
                    Offset = offset, Count = PageSize, OrganizationalUnitId = access.OrganizationalUnitId
                })).UnwrapValue();
                entries.AddRange(page.Entries);
                // A short page means the service has no more entries, so no further request is
                // made.
                if (page.Entries.Count < PageSize) break;
                offset += PageSize;
            }

            // Dates become DateOnly through Day, so a missing next or last date stays null, and
            // the draft name is null when the template has no draft.
            return entries.Select(it =>
                    new RecurringTemplateSummary(it.Id, it.DisplayName, it.Description, it.Draft?.DisplayName,
                        it.PeriodKind, Day(it.NextOccurrenceDate), Day(it.LastOccurrenceDate), it.IsPaused,
                        it.IsRunAutomatically, it.HasFailedOccurrences))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }, nameof(ListAsync));
        // The sorted list is the value returned from the session call.
        return all;
    }

    /// <summary>
    /// Loads one template with its lines and draft and converts it into an editable form. Returns
    /// null when the service gives no template for the id.
    /// </summary>
    public async Task<RecurringTemplateForm?> GetAsync(int id, PostingDrafts books)
    {
        // PropertiesToLoad asks for the lines and the draft together. Without the Lines flag,
        // template.Lines could be null, which the next step also tolerates.
        var template = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixTemplateAsync(
                new GetRecurringAppendixTemplateRequest
                {
                    Id = id,
                    PropertiesToLoad = RecurringAppendixTemplateProperties.Lines | RecurringAppendixTemplateProperties.Draft
                })).UnwrapValue().GetValueOrDefault(), nameof(GetAsync));
        // A null template reaches the caller as null, not as an exception.
        if (template is null) return null;

        // Lines are ordered by SortOrder, and Id breaks ties, so lines with equal SortOrder keep a
        // stable order between loads. A null description becomes an empty string so the form
        // always has text to edit.
        var lines = (template.Lines ?? []).OrderBy(it => it.SortOrder).ThenBy(it => it.Id).Select(it =>
            new RecurringLineForm
            {
                Id = it.Id,
                Kind = it.EntryKind,
                AccountId = it.AccountId,
                ContraAccountId = it.ContraAccountId,
                VatTypeId = it.VatTypeId,
                ActorId = it.ActorId,
                Amount = it.Amount,
                Description = it.Description ?? "",
                DueDateOffsetDays = it.DueDateOffsetDays,
                AllocationKind = it.AllocationKind,
                OrganizationalUnitId = it.OrganizationalUnitId
            }).ToList();
        // Fills ActorName on the lines before the form is returned.
        await NameActorsAsync(lines, books);
        // StartDate is converted directly, which means the template is assumed to always have one,
        // while the optional dates go through Day and stay null when absent.
        return new RecurringTemplateForm
        {
            Id = template.Id,
            Name = template.DisplayName,
            Description = template.Description ?? "",
            DraftId = template.DraftId,
            Period = template.PeriodKind,
            DayKind = template.DayOfMonthKind,
            DayOfMonth = template.DayOfMonth,
            StartDate = DateOnly.FromDateTime(template.StartDate),
            ExpiryDate = Day(template.ExpiryDate),
            IsPaused = template.IsPaused,
            IsRunAutomatically = template.IsRunAutomatically,
            LeadDays = template.LeadDays,
            Lines = lines,
            NextDate = Day(template.NextOccurrenceDate),
            HasFailedOccurrences = template.HasFailedOccurrences
        };
    }

    /// <summary>Kopiér et bilag til en ny skabelon: den holder kun linjerne, ikke bilagshovedet, og første dato er en måned efter bilagets dato.</summary>
    public async Task<RecurringTemplateForm?> FromAppendixAsync(int appendixNo, PostingDrafts books)
    {
        // The service builds the template contents from the appendix, and a missing result becomes
        // null.
        var source = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixTemplateFromAppendixAsync(new GetRecurringAppendixTemplateFromAppendixRequest
                {
                    AppendixNo = appendixNo, OrganizationalUnitId = access.OrganizationalUnitId
                }))
            .UnwrapValue().GetValueOrDefault(), nameof(FromAppendixAsync));
        // Et bilag uden posteringer har ingen skabelon at blive kopieret til.
        if (source is null || source.Lines.Count == 0) return null;

        // Skabelonen antages månedlig på bilagets dag, med første dato en måned efter bilagets dato.
        var date = DateOnly.FromDateTime(source.FinancialDate);
        // The copied lines carry no Id, so SaveAsync sends each of them as an added line.
        var lines = source.Lines.Select(it => new RecurringLineForm
            {
                Kind = it.EntryKind,
                AccountId = it.AccountId,
                ContraAccountId = it.ContraAccountId,
                VatTypeId = it.VatTypeId,
                ActorId = it.ActorId,
                Amount = it.Amount,
                Description = it.Description ?? "",
                DueDateOffsetDays = it.DueDateOffsetDays,
                AllocationKind = it.AllocationKind,
                OrganizationalUnitId = it.OrganizationalUnitId
            }).ToList();
        // Actor names are looked up the same way as in GetAsync.
        await NameActorsAsync(lines, books);
        // The form has no Id, so saving it creates a new template. .NET's DateOnly.AddMonths
        // clamps to the last day of the month: an appendix dated the 31st of a 31-day month gives
        // DayOfMonth 31, and a StartDate on the last day of a shorter following month.
        return new RecurringTemplateForm
        {
            Name = source.DisplayName,
            DraftId = source.DraftId,
            Period = RecurringAppendixPeriodKind.Monthly,
            DayKind = RecurringAppendixDayOfMonthKind.FixedDay,
            DayOfMonth = date.Day,
            StartDate = date.AddMonths(1),
            Lines = lines
        };
    }

    /// <summary>Opretter eller ændrer skabelonen: ændringerne af skabelonen, de slettede linjer og hver linje som tilføjelse eller ændring sendes samlet som modelopdateringer.</summary>
    public async Task<int> SaveAsync(RecurringTemplateForm form)
    {
        // The template change always comes first, for both create and update.
        var updates = new List<IModelUpdateContract<RecurringAppendixTemplate>> { Change(form) };
        // Line deletions are sent only for an existing template, because a new template has no
        // stored lines, so removed ids are dropped on create.
        if (form.Id is not null && form.RemovedLineIds.Count > 0)
            updates.Add(new DeleteRecurringAppendixTemplateLinesModelUpdate { LineIds = form.RemovedLineIds.ToList() });
        // Empty lines are skipped. A line becomes an addition when it has no Id or when the
        // template itself is new, so lines carrying old ids are still added on create.
        foreach (var line in form.Lines.Where(it => !it.IsEmpty))
            updates.Add(line.Id is null || form.Id is null ? AddLine(line) : ChangeLine(line.Id.Value, line));
        // The update list is built before the call, so on create with no DraftId, the
        // InvalidOperationException is thrown inside the session call after the updates have
        // already been assembled.
        return await access.Session.CallAsync(async clients =>
        {
            var service = clients.Resolve<IRecurringAppendixApiServiceAsyncClient>();
            // An existing template keeps its id, and the returned value is that same id.
            if (form.Id is int id)
            {
                (await service.UpdateRecurringAppendixTemplateAsync(
                    new UpdateRecurringAppendixTemplateCommand { EntityId = id, ModelUpdates = updates })).UnwrapValue();
                // The update reply is only unwrapped. The saved id is the one passed in.
                return id;
            }

            // Creation sends name, draft, period, day kind and start date as command fields, and
            // also sends the same values through Change in ModelUpdates. The new template's id
            // comes from the reply.
            return (await service.CreateRecurringAppendixTemplateAsync(new CreateRecurringAppendixTemplateCommand
            {
                DisplayName = form.Name.Trim(),
                DraftId = form.DraftId ?? throw new InvalidOperationException(L("Vælg en kladde")),
                PeriodKind = form.Period,
                DayOfMonthKind = form.DayKind,
                StartDate = Offset(form.StartDate),
                ModelUpdates = updates
            })).UnwrapValue().Id;
        }, nameof(SaveAsync));
    }

    /// <summary>Sætter skabelonen på pause eller genoptager den.</summary>
    public async Task SetPausedAsync(int id, bool isPaused) =>
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().UpdateRecurringAppendixTemplateAsync(
                new UpdateRecurringAppendixTemplateCommand
                {
                    EntityId = id,
                    ModelUpdates = new List<IModelUpdateContract<RecurringAppendixTemplate>>
                        { new ChangeRecurringAppendixTemplateModelUpdate { IsPaused = isPaused } }
                })).UnwrapValue(), nameof(SetPausedAsync));

    /// <summary>Kopierer skabelonen under et nyt navn.</summary>
    public async Task<int> CopyAsync(int id, string name) => await access.Session.CallAsync(async clients =>
        (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().CopyRecurringAppendixTemplateAsync(
            new CopyRecurringAppendixTemplateCommand
            {
                RecurringAppendixTemplateId = id,
                DisplayName = LF("{0} (kopi)", name)
            })).UnwrapValue().Id, nameof(CopyAsync));

    /// <summary>Sletter skabelonen; giver en fejltekst tilbage, hvis den ikke kunne slettes.</summary>
    public async Task<string?> DeleteAsync(int id)
    {
        // The service reports the outcome as a DeleteResultCode.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().DeleteRecurringAppendixTemplateAsync(
                new DeleteRecurringAppendixTemplateCommand { RecurringAppendixTemplateId = id })).UnwrapValue(), nameof(DeleteAsync));
        // A template that no longer exists counts as deleted, so both Success and EntityNotExists
        // return null. Any other code is shown by its enum name inside the localized message.
        return result switch
        {
            DeleteResultCode.Success or DeleteResultCode.EntityNotExists => null,
            _ => LF("Skabelonen kunne ikke slettes ({0})", result)
        };
    }

    /// <summary>Kører en forekomst af skabelonen. Skal en kørt forekomst køres igen, eller ligger datoen i en lukket periode, kommer spørgsmålet tilbage i udfaldet, og kalderen kører igen med svaret.</summary>
    public async Task<RecurringRunOutcome?> RunAsync(int id, string? draftName, DateOnly? occurrenceDate = null,
        DateOnly? financialDate = null, bool isRunAgainConfirmed = false, bool isClosedPeriodConfirmed = false)
    {
        // Confirmation flags are sent as true or left null, never as false. Dates are converted to
        // local midnight through Offset.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().RunRecurringAppendixAsync(new RunRecurringAppendixCommand
            {
                RecurringAppendixTemplateId = id,
                OccurrenceDate = occurrenceDate is { } it ? Offset(it) : null,
                FinancialDate = financialDate is { } itFinancialDate ? Offset(itFinancialDate) : null,
                IsRunAgainConfirmed = isRunAgainConfirmed ? true : null,
                IsClosedPeriodConfirmed = isClosedPeriodConfirmed ? true : null
            })).UnwrapValue(), nameof(RunAsync));
        // Converted once, because both the out-of-period and closed-period branches use it.
        var financial = Day(result.FinancialDate);
        // Only Queued leads to polling. AlreadyGenerated returns a question with the occurrence
        // date, so the caller can call again with that date and isRunAgainConfirmed set. Codes not
        // listed are shown by their enum name as a problem.
        return result.ResultCode switch
        {
            RunRecurringAppendixResultCode.Queued => await WaitForRunAsync(id, Day(result.OccurrenceDate), draftName),
            RunRecurringAppendixResultCode.NoNextOccurrence => new RecurringRunOutcome(
                L("Der er ingen næste forekomst."), IsProblem: true),
            RunRecurringAppendixResultCode.NotNextOccurrence => new RecurringRunOutcome(
                L("Kun den næste forekomst kan køres."), IsProblem: true),
            RunRecurringAppendixResultCode.FinancialDateNotInPeriod => new RecurringRunOutcome(
                LF("Datoen {0} ligger ikke i nogen regnskabsperiode.", Format(financial)), IsProblem: true),
            RunRecurringAppendixResultCode.AlreadyGenerated => new RecurringRunOutcome(
                LF("Forekomsten den {0} er allerede kørt. Skal den køres en gang til?", Format(Day(result.OccurrenceDate))), false)
                { AsksRunAgain = true, OccurrenceDate = Day(result.OccurrenceDate) },
            RunRecurringAppendixResultCode.FinancialDateInClosedPeriod => ClosedPeriod(result, financial),
            _ => new RecurringRunOutcome($"{result.ResultCode}", IsProblem: true)
        };
    }

    /// <summary>Springer den næste forekomst over; giver en tekst tilbage, hvis der ingen næste forekomst er.</summary>
    public async Task<string?> SkipNextAsync(int id)
    {
        // Asks the service to skip the next occurrence of the template.
        var result = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().SkipRecurringAppendixOccurrenceAsync(
                new SkipRecurringAppendixOccurrenceCommand { RecurringAppendixTemplateId = id })).UnwrapValue(), nameof(SkipNextAsync));
        // Every result code other than Skipped is reported as having no next occurrence.
        return result.ResultCode == SkipRecurringAppendixOccurrenceResultCode.Skipped
            ? null : L("Der er ingen næste forekomst.");
    }

    /// <summary>Seneste forekomster med skabelonens navn, eventuelt kun for én skabelon, nyeste først.</summary>
    public async Task<IReadOnlyList<RecurringOccurrence>> OccurrencesAsync(int? templateId = null) =>
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixOccurrencePageAsync(new GetRecurringAppendixOccurrencePageRequest
            {
                Offset = 0, Count = PageSize,
                SortInfo = [new RecurringAppendixOccurrenceSortInfo { Property = RecurringAppendixOccurrenceSortProperty.OccurrenceDate, SortDirection = SortDirection.Descending }],
                TemplateIds = templateId is { } one ? Optional.NewList(one) : null,
                OrganizationalUnitId = access.OrganizationalUnitId
            })).UnwrapValue().Entries.Select(it =>
                new RecurringOccurrence(it.Id, it.TemplateDisplayName, DateOnly.FromDateTime(it.OccurrenceDate),
                    Day(it.FinancialDate), it.State, it.AppendixNo, it.ErrorInfo))
            .OrderByDescending(it => it.Date).ThenByDescending(it => it.Id).ToList(), nameof(OccurrencesAsync));

    /// <summary>De næste fem forekomstdatoer, til forhåndsvisningen i formularen.</summary>
    public async Task<IReadOnlyList<DateOnly>> UpcomingDatesAsync(RecurringTemplateForm form)
    {
        // A fixed day that is missing or outside 1 to 31 returns an empty preview without calling
        // the service. A null DayOfMonth does not match the range pattern, so it also returns
        // early here.
        if (form.DayKind == RecurringAppendixDayOfMonthKind.FixedDay && form.DayOfMonth is not (>= 1 and <= 31))
            return [];
        // DayOfMonth is sent only for FixedDay, and ExpiryDate only when set.
        var dates = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixOccurrenceDatesAsync(new GetRecurringAppendixOccurrenceDatesRequest
            {
                PeriodKind = form.Period,
                DayOfMonthKind = form.DayKind,
                DayOfMonth = form.DayKind == RecurringAppendixDayOfMonthKind.FixedDay && form.DayOfMonth is { } day ? day : null,
                StartDate = Offset(form.StartDate),
                ExpiryDate = form.ExpiryDate is { } date ? Offset(date) : null
            })).UnwrapValue(), nameof(UpcomingDatesAsync));
        // At most five dates are kept, even if the service returns more.
        return dates.Select(DateOnly.FromDateTime).Take(5).ToList();
    }

    /// <summary>
    /// Localized label for a period. Values without a case fall back to the enum name.
    /// </summary>
    public static string PeriodText(RecurringAppendixPeriodKind period) => period switch
    {
        RecurringAppendixPeriodKind.Monthly => L("Månedlig"),
        RecurringAppendixPeriodKind.EverySecondMonth => L("Hver anden måned"),
        RecurringAppendixPeriodKind.Quarterly => L("Kvartalsvis"),
        RecurringAppendixPeriodKind.HalfYearly => L("Halvårlig"),
        RecurringAppendixPeriodKind.Yearly => L("Årlig"),
        _ => $"{period}"
    };

    /// <summary>
    /// Localized label for a day-of-month kind. Values without a case fall back to the enum name.
    /// </summary>
    public static string DayKindText(RecurringAppendixDayOfMonthKind kind) => kind switch
    {
        RecurringAppendixDayOfMonthKind.FixedDay => L("Fast dag"),
        RecurringAppendixDayOfMonthKind.FirstDay => L("Første dag i måneden"),
        RecurringAppendixDayOfMonthKind.LastDay => L("Sidste dag i måneden"),
        _ => $"{kind}"
    };

    /// <summary>
    /// Day, month and four-digit year separated by dashes. For day 5 of month 3 it gives "05-03-"
    /// followed by the year. A null date gives an empty string.
    /// </summary>
    public static string Format(DateOnly? date) => date?.ToString("dd-MM-yyyy") ?? "";

    /// <summary>En forekomst hvis dato ligger i en lukket periode: spørger om posteringerne skal oprettes på datoen alligevel eller flyttes til første åbne dato, alt efter hvad brugeren har ret til.</summary>
    static RecurringRunOutcome ClosedPeriod(RunRecurringAppendixResult result, DateOnly? date)
    {
        // A null FirstOpenDate means the service reported no open date after the closed one.
        var firstOpen = Day(result.FirstOpenDate);
        // With no permission to post in the closed period and no open date to move to, nothing can
        // be offered, so the result is a problem rather than a question.
        if (!result.IsPostingInClosedPeriodAllowed && firstOpen is null)
            return new RecurringRunOutcome(LF("Datoen {0} ligger i en lukket periode, og du har ikke ret til at oprette posteringer i den.", Format(date)), IsProblem: true);
        // The question depends on the options available. With no open date, only posting on the
        // date is offered. With an open date and permission, both choices are offered. With an
        // open date but no permission, only moving the entries is offered.
        var question = firstOpen is null
            ? LF("Datoen {0} ligger i en lukket periode, og der er ingen åben dato efter den. Skal posteringerne oprettes den {0} alligevel?", Format(date))
            : result.IsPostingInClosedPeriodAllowed
                ? LF("Datoen {0} ligger i en lukket periode. Skal posteringerne oprettes den {0} alligevel, eller skal de flyttes til første åbne dato {1}?", Format(date), Format(firstOpen))
                : LF("Datoen {0} ligger i en lukket periode. Skal den flyttes til første åbne dato {1}?", Format(date), Format(firstOpen));
        // The outcome carries the occurrence date, the closed date, the first open date and
        // CanPostOnDate, so the caller can repeat RunAsync with isClosedPeriodConfirmed and the
        // chosen financial date.
        return new RecurringRunOutcome(question, IsProblem: false)
        {
            AsksClosedPeriod = true,
            CanPostOnDate = result.IsPostingInClosedPeriodAllowed,
            OccurrenceDate = Day(result.OccurrenceDate),
            FinancialDate = date,
            FirstOpenDate = firstOpen
        };
    }

    /// <summary>Venter kort på at den startede forekomst har fået et bilag eller er fejlet; ellers meldes at posteringerne bliver oprettet i kladden.</summary>
    async Task<RecurringRunOutcome> WaitForRunAsync(int id, DateOnly? occurrenceDate, string? draftName)
    {
        // Without an occurrence date there is nothing to poll, so the caller is told only that the
        // entries are being created.
        if (occurrenceDate is not { } date) return new RecurringRunOutcome(LF("Posteringerne bliver oprettet i kladden {0}.", draftName ?? ""), IsProblem: false);
        // Up to ten polls: the first after 300 ms and the rest after 700 ms each, which is about
        // 6.6 seconds of delay in total, plus the time the calls take.
        const int maxAttempts = 10;
        var attempt = 0;
        while (attempt < maxAttempts)
        {
            // The shorter first delay lets a quick run be seen sooner.
            await Task.Delay(attempt == 0 ? 300 : 700);
            // The occurrence is looked up by template id and occurrence date at local midnight. A
            // missing occurrence comes back as null, and polling continues.
            var occurrence = await access.Session.CallAsync(async clients =>
                (await clients.Resolve<IRecurringAppendixApiServiceAsyncClient>().GetRecurringAppendixOccurrenceAsync(new GetRecurringAppendixOccurrenceRequest
                {
                    RecurringAppendixTemplateId = id,
                    OccurrenceDate = date.ToDateTime(TimeOnly.MinValue)
                })).UnwrapValue().GetValueOrDefault(), nameof(WaitForRunAsync));
            // Only Generated and Failed end the wait early. Any other state, or a null occurrence,
            // leads to another attempt.
            switch (occurrence?.State)
            {
                case RecurringAppendixOccurrenceState.Generated:
                    return new RecurringRunOutcome(LF("Bilag {0} er oprettet i kladden {1}.", occurrence.AppendixNo, draftName ?? ""), false);
                case RecurringAppendixOccurrenceState.Failed:
                    return new RecurringRunOutcome(LF("Posteringerne kunne ikke oprettes: {0}", occurrence.ErrorInfo ?? ""), IsProblem: true);
            }
            // The counter increases only after a poll that found neither state.
            attempt++;
        }
        // Running out of attempts is not treated as a problem, because the run was queued and may
        // still finish later.
        return new RecurringRunOutcome(LF("Posteringerne bliver oprettet i kladden {0}.", draftName ?? ""), false);
    }

    /// <summary>Selve skabelonen i én modelopdatering — navn, kladde, plan og automatisk kørsel.</summary>
    static ChangeRecurringAppendixTemplateModelUpdate Change(RecurringTemplateForm form) => new()
    {
        DisplayName = form.Name.Trim(),
        Description = new Optional<string?>
            { Value = string.IsNullOrWhiteSpace(form.Description) ? null : form.Description.Trim() },
        DraftId = form.DraftId is { } draftId ? draftId : null,
        PeriodKind = form.Period,
        DayOfMonthKind = form.DayKind,
        DayOfMonth = new Optional<int?> { Value = form.DayKind == RecurringAppendixDayOfMonthKind.FixedDay ? form.DayOfMonth : null },
        StartDate = Offset(form.StartDate),
        ExpiryDate = new Optional<DateTimeOffset?> { Value = form.ExpiryDate is { } it ? Offset(it) : null },
        IsPaused = form.IsPaused,
        IsRunAutomatically = form.IsRunAutomatically,
        LeadDays = form.IsRunAutomatically ? form.LeadDays : 0
    };

    /// <summary>
    /// Builds a line addition. Financial lines drop the actor and the due-date offset. A blank
    /// description becomes null, and a line without its own organizational unit gets the one from
    /// access, which is why this method is not static.
    /// </summary>
    AddRecurringAppendixTemplateLineModelUpdate AddLine(RecurringLineForm line) => new()
    {
        AccountId = line.AccountId,
        ActorId = line.Kind == EntryKind.Financial ? null : line.ActorId,
        AllocationKind = line.AllocationKind,
        Amount = line.Amount,
        ContraAccountId = line.ContraAccountId,
        Description = string.IsNullOrWhiteSpace(line.Description) ? null : line.Description.Trim(),
        DueDateOffsetDays = line.Kind == EntryKind.Financial ? null : line.DueDateOffsetDays,
        EntryKind = line.Kind,
            OrganizationalUnitId = line.OrganizationalUnitId ?? access.OrganizationalUnitId,
        VatTypeId = line.VatTypeId
    };

    /// <summary>
    /// Applies the same rules as AddLine to an existing line, but most fields are wrapped in
    /// Optional, while Amount and EntryKind are set directly.
    /// </summary>
    ChangeRecurringAppendixTemplateLineModelUpdate ChangeLine(int lineId, RecurringLineForm line) => new()
    {
        LineId = lineId,
        AccountId = new Optional<int?> { Value = line.AccountId },
        ActorId = new Optional<int?> { Value = line.Kind == EntryKind.Financial ? null : line.ActorId },
        AllocationKind = new Optional<AccountingAllocationKind?> { Value = line.AllocationKind },
        Amount = line.Amount,
        ContraAccountId = new Optional<int?> { Value = line.ContraAccountId },
        Description = new Optional<string?> { Value = string.IsNullOrWhiteSpace(line.Description) ? null : line.Description.Trim() },
        DueDateOffsetDays = new Optional<int?> { Value = line.Kind == EntryKind.Financial ? null : line.DueDateOffsetDays },
        EntryKind = line.Kind,
            OrganizationalUnitId = line.OrganizationalUnitId ?? access.OrganizationalUnitId,
        VatTypeId = new Optional<int?> { Value = line.VatTypeId }
    };

    /// <summary>Slår navnet op på hver aktør, som linjerne henviser til.</summary>
    static async Task NameActorsAsync(List<RecurringLineForm> lines, PostingDrafts books)
    {
        // Distinct ids mean each actor is looked up only once, in a single call.
        var actorIds = lines.Where(it => it.ActorId is not null).Select(it => it.ActorId!.Value).Distinct().ToList();
        // Lines without actors need no call to PostingDrafts.
        if (actorIds.Count == 0) return;
        // An id that is missing from the result leaves that line's ActorName at its default value.
        var names = await books.ActorNamesAsync(actorIds);
        foreach (var line in lines.Where(it => it.ActorId is not null))
            line.ActorName = names.GetValueOrDefault(line.ActorId!.Value);
    }

    /// <summary>
    /// Drops the time of day. A null date stays null.
    /// </summary>
    static DateOnly? Day(DateTime? date) => date is { } it ? DateOnly.FromDateTime(it) : null;

    /// <summary>Datoen ved midnat i lokal tid.</summary>
    static DateTimeOffset Offset(DateOnly date) => new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue));
}
