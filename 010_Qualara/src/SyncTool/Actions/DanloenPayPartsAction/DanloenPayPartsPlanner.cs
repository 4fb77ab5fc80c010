/*
 * Turns worklogs into Danløn pay parts for a payroll period, and keeps a ledger of what was sent
 * so that later runs send only the difference. Plan reads the Danløn company, employees and pay
 * part codes. It splits the ledger batches into open ones, to be replaced, and a folded previous
 * state. It then reads worklogs over a correction window, maps users to employees and hour
 * products to codes, and turns whatever it cannot place into problems. BuildLines and
 * WithoutNegativeLines sum changes into per-employee, per-code minute lines. Send takes a plan and
 * a selection, replaces the open batches and writes the new ledger batch.
 */
using System.Globalization;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Contract.Extensions;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

/// <summary>
/// Plans the Danløn pay parts for a period from the worklogs, and sends them.
/// </summary>
public sealed class DanloenPayPartsPlanner
{
    private readonly ITaskWorklogApiServiceClient _worklogApi;
    private readonly IUserApiServiceClient _userApi;
    private readonly IMyDayApiServiceClient _myDayApi;
    /// <summary>
    /// Used only when the settings name a search tag type; it links hour products to pay part codes
    /// through search tags.
    /// </summary>
    private readonly DanloenSearchTagMapping _searchTagMapping;
    /// <summary>
    /// Holds the sent batches per company. Plan reads and folds them; Send writes void records and
    /// the new batch.
    /// </summary>
    private readonly DanloenLedger _ledger;

    public DanloenPayPartsPlanner(ITaskWorklogApiServiceClient worklogApi,
                                  IUserApiServiceClient userApi,
                                  IMyDayApiServiceClient myDayApi,
                                  DanloenSearchTagMapping searchTagMapping,
                                  DanloenLedger ledger)
    {
        _worklogApi = worklogApi;
        _userApi = userApi;
        _myDayApi = myDayApi;
        _searchTagMapping = searchTagMapping;
        _ledger = ledger;
    }

    /// <summary>Plans the period. Everything the user must check first is a <see cref="DanloenProblem"/>.</summary>
    public DanloenPlan Plan(DanloenClient danloen, DanloenSettings settings, DateTime periodFrom, DateTime periodTo, CancellationToken cancellationToken)
    {
        var notes = new List<string>();
        var problems = new List<DanloenProblem>();

        var companyId = danloen.GetCurrentCompanyId(cancellationToken);
        var employees = danloen.GetEmployees(companyId, cancellationToken);
        // Codes are matched case-insensitively. Two codes that differ only in case make
        // ToDictionary throw.
        var payPartMetas = danloen.GetPayPartsMeta(cancellationToken).ToDictionary(it => it.Code, StringComparer.OrdinalIgnoreCase);

        int? searchTagTypeId = null;
        if (!String.IsNullOrWhiteSpace(settings.SearchTagType))
        {
            var (typeId, created) = _searchTagMapping.EnsureSearchTags(settings.SearchTagType.Trim(), payPartMetas.Values);
            searchTagTypeId = typeId;
            if (created.Count > 0)
            {
                notes.Add(String.Format(Text("DanloenStatusSearchTagsCreated"), settings.SearchTagType.Trim(), String.Join(", ", created)));
            }
        }

        // Disabled and deleted users are included so that old worklogs still get a name and an
        // email to match an employee by.
        var users = _userApi.GetAllUsers(new GetAllUsersRequest { IncludeDisabled = true.ToOptional(), IncludeDeleted = true.ToOptional() })
                            .UnwrapValue()
                            .ToDictionary(it => it.Id);
        var ledgerBatches = _ledger.LoadBatches(companyId);

        // Batches whose pay parts are all still waiting in Danløn are open and get replaced.
        // All other batches make up the previous state.
        var sentPayPartIds = danloen.GetPayParts(companyId, cancellationToken).Select(it => it.Id).ToHashSet();
        // A batch is open only if it has pay parts and every one of them is still listed in
        // Danløn. A batch that sent nothing, or one with any pay part gone from Danløn, counts as
        // previous state and is never replaced.
        var batches = ledgerBatches.Where(it => it.PayPartIds.Count > 0 && it.PayPartIds.All(sentPayPartIds.Contains)).ToList();
        var previous = DanloenLedger.Fold(ledgerBatches.Except(batches));

        // Worklogs are read back by the correction days before the period, but not before the oldest batch in the ledger.
        var oldestPeriodStart = ledgerBatches.Select(it => it.PeriodFrom).DefaultIfEmpty(periodFrom).Min();
        var previousFrom = oldestPeriodStart < periodFrom ? oldestPeriodStart : periodFrom;
        // Example: periodFrom 1 March with 30 correction days gives 30 January. If the oldest
        // batch started 1 February, reading starts 1 February. With an empty ledger, previousFrom
        // equals periodFrom, so no earlier days are read at all.
        var readFrom = new[] { periodFrom.AddDays(-settings.CorrectionDays), previousFrom }.Max();
        var worklogs = ReadWorklogs(readFrom, periodTo);

        if (settings.OnlyApproved)
        {
            worklogs = FilterApproved(worklogs, users, periodTo, notes);
        }

        // Codes are looked up only for the distinct hour products that occur in the worklogs.
        // Without a search tag type the map stays empty, and products fall back to the mapping or
        // the default code.
        var taggedCodes = searchTagTypeId is int tagTypeId
            ? _searchTagMapping.GetProductCodes(tagTypeId, worklogs.Where(it => it.HourProductId is not null).Select(it => it.HourProductId!.Value).Distinct().ToList())
            : new Dictionary<int, IList<string>>();

        var (entries, unplaced) = ResolveWorklogs(worklogs, users, employees, settings, taggedCodes, payPartMetas, problems);

        // Nothing can go missing unnoticed: worklogs that cannot be placed leave everything they already changed untouched.
        var changes = DanloenLedger.ComputeChanges(entries, previous, readFrom, periodTo).Where(it => !unplaced.Contains(it.NewState.WorklogId)).ToList();

        // The worklogs by id and the user display names are carried along so the plan can show
        // details without further API calls.
        return new DanloenPlan(companyId, periodFrom, periodTo, employees.ToList(), payPartMetas, batches, changes, problems, notes,
                               worklogs.ToDictionary(it => it.Id), users.ToDictionary(it => it.Key, it => UserName(it.Key, users)), settings.UnitsScale);
    }

    /// <summary>Deletes the pay parts of the open batches, then sends the new pay parts. Returns how many were sent.</summary>
    public int Send(DanloenClient danloen, DanloenPlan plan, DanloenSelection selection, int organizationalUnitId, Action<string> report, CancellationToken cancellationToken)
    {
        // The open batches are removed from Danløn and voided in the ledger before anything new is
        // created, because the new batch replaces them.
        foreach (var batch in plan.OpenBatches)
        {
            var deleted = danloen.DeletePayParts(plan.CompanyId, batch.PayPartIds, cancellationToken);
            _ledger.WriteVoid(organizationalUnitId, batch);
            report(String.Format(Text("DanloenStatusReplaced"), deleted.Count));
        }

        // Minutes are converted to units with the plan's scale. Lines that come to zero units are
        // not sent.
        var inputs = selection.Lines
                              .Select(it => new DanloenPayPartInput(it.EmployeeId, it.Code, it.Units(plan.UnitsScale)))
                              .Where(it => it.Units != 0)
                              .ToList();
        // When there is nothing to send, Danløn is not called, but a ledger batch with no pay part
        // ids is still written. Such a batch is never open later, so its states simply become
        // previous state.
        var payPartIds = inputs.IsEmpty() ? new List<string>() : danloen.CreatePayParts(plan.CompanyId, inputs, cancellationToken);

        // The batch id is a 32-character hex string with no dashes. It stores the new states of
        // the selected changes, so the next Plan can compare against them.
        var batch2 = new DanloenLedgerBatch(Guid.NewGuid().ToString("N"), plan.CompanyId, plan.PeriodFrom, plan.PeriodTo, payPartIds, selection.Changes.Select(it => it.NewState).ToList());
        // Invariant culture with at most two decimals; for example, 450 total minutes shows as 7.5
        // hours.
        var preview = String.Format(CultureInfo.InvariantCulture, "{0} pay parts, {1:0.##} hours ({2:0.##} hours correction)",
                                    payPartIds.Count,
                                    (decimal)selection.Lines.Sum(it => it.TotalMinutes) / 60,
                                    (decimal)selection.Lines.Sum(it => it.CorrectionMinutes) / 60);
        // If the ledger write fails, the just-created pay parts are deleted again and the error is
        // rethrown, so Danløn is not left holding pay parts that no ledger batch knows about.
        try
        {
            _ledger.WriteBatch(organizationalUnitId, batch2, preview);
        }
        catch
        {
            if (payPartIds.Count > 0)
            {
                danloen.DeletePayParts(plan.CompanyId, payPartIds, cancellationToken);
            }

            throw;
        }

        report(String.Format(Text("DanloenStatusSent"), payPartIds.Count));
        return payPartIds.Count;
    }

    internal static (string EmployeeId, string Code) KeyOf(DanloenLedgerEntry entry, IReadOnlyDictionary<string, DanloenPayPartMeta> payPartMetas)
    {
        // Stored codes are normalised to the casing Danløn uses. Example: an entry coded "abc" and
        // one coded "ABC" both key to the meta's code and land on one line. Unknown codes are kept
        // as they are.
        var code = payPartMetas.TryGetValue(entry.Code, out var meta) ? meta.Code : entry.Code;
        return (entry.EmployeeId, code);
    }

    internal static List<DanloenPayPartLine> BuildLines(IEnumerable<DanloenLedgerChange> changes, DateTime periodFrom, IReadOnlyDictionary<string, DanloenPayPartMeta> payPartMetas)
    {
        var lines = new Dictionary<(string EmployeeId, string Code), DanloenPayPartLine>();
        void Add(DanloenLedgerEntry entry, int minutes)
        {
            var key = KeyOf(entry, payPartMetas);
            var line = lines.GetValueOrDefault(key) ?? new DanloenPayPartLine(key.EmployeeId, key.Code, 0, 0);
            // An entry dated before the period counts as correction, any other as period minutes.
            // Example: a worklog sent earlier as 120 minutes on 20 February, now 90, adds +90 and
            // -120 to the correction of that key, giving -30.
            lines[key] = entry.Date < periodFrom ? line with { CorrectionMinutes = line.CorrectionMinutes + minutes } : line with { PeriodMinutes = line.PeriodMinutes + minutes };
        }

        foreach (var change in changes)
        {
            Add(change.NewState, change.NewState.Minutes);
            // When the previous entry had another employee, code or date, its minutes are taken
            // back from its own line, so a moved worklog shows up on two lines.
            if (change.Previous is { } old)
            {
                Add(old, -old.Minutes);
            }
        }

        // Lines where additions and removals cancel out are dropped.
        return lines.Values.Where(it => it.TotalMinutes != 0).ToList();
    }

    // Drops the changes behind every line that would end up negative, until no negative line is left.
    internal static List<DanloenLedgerChange> WithoutNegativeLines(IReadOnlyList<DanloenLedgerChange> changes, DateTime periodFrom, IReadOnlyDictionary<string, DanloenPayPartMeta> payPartMetas)
    {
        var current = changes.ToList();
        while (true)
        {
            // Dropping a change can push another line negative, because a moved worklog touches
            // two keys, so the lines are rebuilt each round. Each round removes at least one
            // change, so the loop ends, at worst with an empty list.
            var negative = BuildLines(current, periodFrom, payPartMetas).Where(it => it.TotalMinutes < 0).Select(it => it.Key).ToHashSet();
            if (negative.IsEmpty())
            {
                return current;
            }

            // A change is dropped if either its new key or its previous key is negative.
            current = current.Where(it => !negative.Contains(KeyOf(it.NewState, payPartMetas)) && !(it.Previous is { } old && negative.Contains(KeyOf(old, payPartMetas)))).ToList();
        }
    }

    private IList<TaskWorklog> ReadWorklogs(DateTime periodFrom, DateTime periodTo)
    {
        // Both ends use the local UTC offset of their own date, so a daylight-saving change inside
        // the period is respected.
        var from = new DateTimeOffset(periodFrom, TimeZoneInfo.Local.GetUtcOffset(periodFrom));
        var toDate = periodTo.AddDays(1).AddTicks(-1);     // Through the end of the last day.
        var to = new DateTimeOffset(toDate, TimeZoneInfo.Local.GetUtcOffset(toDate));

        // Pages through every worklog in the date range; the retriever supplies count and offset
        // for each request.
        return EntityByPageRetriever.GetByPages<GetTaskWorklogsPageRequest, TaskWorklog>(
            args => new GetTaskWorklogsPageRequest { WorklogDate = new Range<DateTimeOffset?>(from, to).ToOptional(), Count = args.Count, Offset = args.Offset },
            request => _worklogApi.GetTaskWorklogsPage(request).UnwrapValue());
    }

    /// <summary>Keeps each user's worklogs up to the last approved day and notes the hours that are left out.</summary>
    private IList<TaskWorklog> FilterApproved(IList<TaskWorklog> worklogs, IReadOnlyDictionary<int, User> users, DateTime periodTo, List<string> notes)
    {
        // One summary call per distinct user, each asked only about the day periodTo. Users
        // without an approved request get null.
        var day = new DateTimeOffset(periodTo, TimeZoneInfo.Local.GetUtcOffset(periodTo));
        var approvedUpTo = worklogs.Select(it => it.UserId).Distinct()
                                   .ToDictionary(it => it, it => _myDayApi
                                                                .GetMyDaySummary(new GetMyDaySummaryRequest { UserId = it, Period = Range<DateTimeOffset>.Create(day, day) })
                                                                .UnwrapValue()
                                                                .LastRequests?.LastApprovedRequest?.UpTo);

        var result = new List<TaskWorklog>();
        foreach (var userWorklogs in worklogs.GroupBy(it => it.UserId))
        {
            var upTo = approvedUpTo[userWorklogs.Key];
            // Example: approved up to 20 March keeps the worklogs through 20 March. A user with
            // 600 minutes in total, of which 480 are kept, gets a note of 2 hours not approved.
            // With no approval none of the user's worklogs are kept.
            var approved = upTo is not null ? userWorklogs.Where(it => it.WorklogDate.Date <= upTo.Value.Date).ToList() : new List<TaskWorklog>();

            var notApproved = userWorklogs.Sum(it => it.TimeSpentMinutes) - approved.Sum(it => it.TimeSpentMinutes);
            if (notApproved > 0)
            {
                notes.Add(String.Format(CultureInfo.CurrentCulture, Text("DanloenStatusNotApproved"), UserName(userWorklogs.Key, users), (decimal)notApproved / 60, upTo?.Date.ToString("d", CultureInfo.CurrentCulture) ?? "-"));
            }

            result.AddRange(approved);
        }

        return result;
    }

    // Returns the ledger entries that can be placed and the ids of the worklogs that cannot.
    private static (List<DanloenLedgerEntry> Entries, HashSet<int> Unplaced) ResolveWorklogs(IList<TaskWorklog> worklogs,
                                                                                             IReadOnlyDictionary<int, User> users,
                                                                                             IList<DanloenEmployee> employees,
                                                                                             DanloenSettings settings,
                                                                                             IReadOnlyDictionary<int, IList<string>> taggedCodes,
                                                                                             IReadOnlyDictionary<string, DanloenPayPartMeta> payPartMetas,
                                                                                             List<DanloenProblem> problems)
    {
        // Duplicate employee ids would make ToDictionary throw. Emails are trimmed and grouped
        // case-insensitively, because several employees can share one.
        var employeesById = employees.ToDictionary(it => it.Id);
        var employeesByEmail = employees.Where(it => !String.IsNullOrWhiteSpace(it.Email))
                                        .GroupBy(it => it.Email.Trim(), StringComparer.OrdinalIgnoreCase)
                                        .ToDictionary(it => it.Key, it => it.ToList(), StringComparer.OrdinalIgnoreCase);
        var unplaced = new HashSet<int>();

        // A product with several tagged codes must not become an arbitrary pay part:
        // unless the pay part mapping names it, it is a problem for the product.
        foreach (var (productId, codes) in taggedCodes.Where(it => it.Value.Count > 1 && !settings.PayPartMapping.ContainsKey(it.Key.ToString(CultureInfo.InvariantCulture))))
        {
            problems.Add(new DanloenProblem(DanloenProblemKind.SeveralSearchTags, String.Format(Text("DanloenErrSeveralSearchTags"), productId, String.Join(", ", codes)), null, productId, null));
        }

        var severalCodesProducts = taggedCodes.Where(it => it.Value.Count > 1 && !settings.PayPartMapping.ContainsKey(it.Key.ToString(CultureInfo.InvariantCulture))).Select(it => it.Key).ToHashSet();
        var result = new List<DanloenLedgerEntry>();

        foreach (var userWorklogs in worklogs.GroupBy(it => it.UserId))
        {
            var user = users.GetValueOrDefault(userWorklogs.Key);
            var userName = UserName(userWorklogs.Key, users);
            // Hours are only for the messages; entries keep whole minutes.
            var hours = (decimal)userWorklogs.Sum(it => it.TimeSpentMinutes) / 60;

            // Without a matching employee, or with an inactive one, all of this user's worklogs
            // are left unplaced.
            var employee = FindEmployee(userWorklogs.Key, user, employeesById, employeesByEmail, settings.EmployeeMapping);
            if (employee is null)
            {
                problems.Add(new DanloenProblem(DanloenProblemKind.NoEmployee, String.Format(CultureInfo.CurrentCulture, Text("DanloenErrNoEmployee"), userName, user?.EMail ?? "-", hours, "DanloenEmployeeMapping"), userWorklogs.Key, null, null));
                unplaced.UnionWith(userWorklogs.Select(it => it.Id));
                continue;
            }

            if (!employee.Active)
            {
                problems.Add(new DanloenProblem(DanloenProblemKind.InactiveEmployee, String.Format(CultureInfo.CurrentCulture, Text("DanloenErrInactiveEmployee"), employee.Name, hours), userWorklogs.Key, null, null));
                unplaced.UnionWith(userWorklogs.Select(it => it.Id));
                continue;
            }

            // Worklogs without an hour product form one group with a null key, and that group
            // resolves to the default code.
            foreach (var productWorklogs in userWorklogs.GroupBy(it => it.HourProductId))
            {
                if (productWorklogs.Key is int productId && severalCodesProducts.Contains(productId))
                {
                    // No problem is added here; the product-level problem above already covers
                    // these worklogs.
                    unplaced.UnionWith(productWorklogs.Select(it => it.Id));
                    continue;
                }

                var code = ResolvePayPartCode(productWorklogs.Key, settings.PayPartMapping, taggedCodes, settings.DefaultPayPartCode);
                if (String.IsNullOrWhiteSpace(code))
                {
                    problems.Add(new DanloenProblem(DanloenProblemKind.NoPayPartCode, String.Format(CultureInfo.CurrentCulture, Text("DanloenErrNoPayPartCode"), (decimal)productWorklogs.Sum(it => it.TimeSpentMinutes) / 60, userName, productWorklogs.Key?.ToString(CultureInfo.InvariantCulture) ?? "-", "DanloenSearchTagType", "DanloenDefaultPayPartCode"), userWorklogs.Key, productWorklogs.Key, null));
                    unplaced.UnionWith(productWorklogs.Select(it => it.Id));
                    continue;
                }

                // The entry's date is the worklog date without time, which BuildLines uses to
                // split correction from period minutes.
                result.AddRange(productWorklogs.Select(it => new DanloenLedgerEntry(it.Id, it.WorklogDate.Date, it.TimeSpentMinutes, employee.Id, payPartMetas.TryGetValue(code, out var meta) ? meta.Code : code)));
            }
        }

        // A resolved code must exist in Danloen and allow units; the worklogs with any other code stay unplaced.
        var badCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Each bad code is reported once, however many employees or worklogs use it.
        foreach (var code in result.Select(it => it.Code).Distinct(StringComparer.OrdinalIgnoreCase))
        {
            if (!payPartMetas.TryGetValue(code, out var meta))
            {
                problems.Add(new DanloenProblem(DanloenProblemKind.UnknownPayPartCode, String.Format(Text("DanloenErrUnknownPayPartCode"), code), null, null, code));
                badCodes.Add(code);
            }
            else if (!meta.UnitsAllowed)
            {
                problems.Add(new DanloenProblem(DanloenProblemKind.PayPartCodeNoUnits, String.Format(Text("DanloenErrPayPartCodeNoUnits"), code, meta.Description), null, null, code));
                badCodes.Add(code);
            }
        }

        // These worklogs join the unplaced set so that Plan also drops any changes they would
        // cause.
        unplaced.UnionWith(result.Where(it => badCodes.Contains(it.Code)).Select(it => it.WorklogId));

        return (result.Where(it => !badCodes.Contains(it.Code)).ToList(), unplaced);
    }

    private static string? ResolvePayPartCode(int? hourProductId, IReadOnlyDictionary<string, string> payPartMapping, IReadOnlyDictionary<int, IList<string>> taggedCodes, string? defaultPayPartCode)
    {
        // Worklogs with no hour product can only use the default code, which may be null or blank
        // and then becomes a problem.
        if (hourProductId is not int productId)
        {
            return defaultPayPartCode;
        }

        // An explicit mapping always wins - that is how products with several codes are resolved.
        if (payPartMapping.TryGetValue(productId.ToString(CultureInfo.InvariantCulture), out var mappedCode))
        {
            return mappedCode;
        }

        // More than one tag is caught as a problem for the whole product above instead, so it cannot reach this far.
        return taggedCodes.TryGetValue(productId, out var codes) ? codes[0] : defaultPayPartCode;
    }

    private static string UserName(int userId, IReadOnlyDictionary<int, User> users)
    {
        var user = users.GetValueOrDefault(userId);
        // Falls back from display name to name to the id as text, so unknown users still have a
        // label.
        return user?.DisplayName ?? user?.Name ?? userId.ToString(CultureInfo.InvariantCulture);
    }

    // Mapping first, then a single match on email among the active employees, then the only employee with that email.
    private static DanloenEmployee? FindEmployee(int userId, User? user, IReadOnlyDictionary<string, DanloenEmployee> employeesById, IReadOnlyDictionary<string, List<DanloenEmployee>> employeesByEmail, IReadOnlyDictionary<string, string> employeeMapping)
    {
        // A mapped employee id that matches no employee gives null. The email is not tried as a
        // fallback.
        if (employeeMapping.TryGetValue(userId.ToString(CultureInfo.InvariantCulture), out var employeeId))
        {
            return employeesById.GetValueOrDefault(employeeId);
        }

        if (String.IsNullOrWhiteSpace(user?.EMail) || !employeesByEmail.TryGetValue(user.EMail.Trim(), out var byEmail))
        {
            return null;
        }

        var active = byEmail.Where(it => it.Active).ToList();
        // Example: two employees share the email and one is active, so that one is chosen. If both
        // are active, or both are inactive, the result is null. A single inactive match is
        // returned, and Plan then reports it as an inactive employee.
        return active.Count == 1 ? active[0] : byEmail.Count == 1 ? byEmail[0] : null;
    }

    /// <summary>
    /// Looks up the resource text in the current UI culture. When the text is missing, the key
    /// itself is returned, so the messages never come out null.
    /// </summary>
    private static string Text(string name) => Properties.Resource.ResourceManager.GetString(name, CultureInfo.CurrentUICulture) ?? name;
}
