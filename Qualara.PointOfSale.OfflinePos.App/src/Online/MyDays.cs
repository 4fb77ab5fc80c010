/*
 * Reads and changes the logged-in cashier's My Day data through service clients resolved inside
 * access.Session.CallAsync, and keeps JSON copies of some results in access.Cache so they can
 * still be shown offline. PeriodAsync combines a period summary, the assignee options and the work
 * schedule into one MyDayPeriod. HourProductsAsync works out which hour products may be logged on
 * and falls back to a unit setting. Both write their online result to the cache and read it back
 * when an OfflineException occurs, and KnownHourProducts reads that same cache without calling
 * out. Methods that need the user id throw InvalidOperationException when no one is logged in,
 * except KnownHourProducts, which returns null.
 */
using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// The cashier's own day: what she logged per day and how her time compares to her expected
// hours, read from the My Day service.
public sealed class MyDays(RegisterAccess access, TimeProvider time)
{
    /// <summary>
    /// Web defaults mean camelCase names and case-insensitive reading. The same options write and
    /// read cached payloads, so changing them can leave existing cache entries unreadable.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public async Task<MyDayPeriod> PeriodAsync(DateOnly from, DateOnly to)
    {
        SaperaLogin login = access.Session.Login ?? throw new InvalidOperationException("Not logged in");
        // The key is the user id, then both dates as yyyy-MM-dd, joined by underscores. Each user
        // and each exact range gets its own entry.
        var key = $"{login.UserId}_{from:yyyy-MM-dd}_{to:yyyy-MM-dd}";

        try
        {
            var period = await access.Session.CallAsync(async clients =>
            {
                var myDays = clients.Resolve<IMyDayApiServiceAsyncClient>();
                var assigneeOptions = clients.Resolve<ITaskAssigneeOptionApiServiceAsyncClient>();

                // The period runs from local midnight of from to one tick before local midnight of
                // the day after to, so the whole of to is included.
                Qualara.Core.Contract.Api.Response.Response<MyDaySummary> response =
                    await myDays.GetMyDaySummaryAsync(new GetMyDaySummaryRequest
                    {
                        UserId = login.UserId,
                        Period = new Core.Contract.Api.Range<DateTimeOffset>(From(from), From(to.AddDays(1)).AddTicks(-1))
                    });

                MyDaySummary summary = response.UnwrapValue();
                var options = (await assigneeOptions.GetTaskAssigneeOptionsAsync(new GetTaskAssigneeOptionsRequest()))
                    .UnwrapValue();
                // Null when the user is not among the options or has no default set.
                int? defaultMinutes = options.FirstOrDefault(it => it.UserId == login.UserId)?.DefaultMinutesPerDay;

                // Expected = the sum of her scheduled minutes for each day in the period, with her
                // default for a day that has none.
                IList<AssigneeDateWorkSchedule> schedules = (await assigneeOptions.GetTaskAssigneeWorkScheduleAsync(new GetTaskAssigneeWorkScheduleRequest
                {
                    UserIds = new List<int> { login.UserId },
                    Period = new Core.Contract.Api.Range<DateTime>(from.ToDateTime(TimeOnly.MinValue), to.ToDateTime(TimeOnly.MaxValue))
                })).UnwrapValue();
                // For example, days of 480, none and 300 minutes with a default of 450 sum to
                // 1230. With no default, the empty day counts 0.
                int expectedMinutes = schedules.Sum(it => it.MinutesPerDay ?? defaultMinutes ?? 0);

                // A missing entry list gives no rows. Any null sales order or task gives null row
                // fields, the state kind falls back to its default value, and assignee ids are
                // deduplicated.
                var rows = (summary.Entries?.Entities ?? Array.Empty<MyDaySummaryEntry>())
                    .Select(it => new MyDayRow(
                        it.SalesOrder?.Id,
                        it.SalesOrder?.Identifier,
                        it.SalesOrder?.Type?.DisplayName,
                        it.SalesOrder?.Subject,
                        it.SalesOrder?.Customer?.FullName,
                        it.Task?.Id,
                        it.Task?.Title,
                        it.Task?.TaskState?.DisplayName,
                        it.Task?.TaskState?.TaskStateKind ?? default,
                        it.Task?.Schedule?.FromDate,
                        it.Task?.Schedule?.ToDate,
                        (it.Task?.Assignees ?? new List<CalendarTaskAssignee>()).Select(assignee => assignee.UserId).Distinct().ToList(),
                        MyDayTime.Of(it.WorkLogs)))
                    .ToList();

                // A missing list gives no general tasks.
                var general = (summary.GeneralTasks ?? new List<GeneralTaskSummaryEntry>())
                    .Select(it => new MyDayGeneralTask(it.Task.Id, it.Task.Title, MyDayTime.Of(it.WorkLogs)))
                    .ToList();

                // The last argument marks the period as fetched online. The current local time
                // travels with it into the cache.
                return new MyDayPeriod(from, to, rows, general,
                    summary.Entries?.MoreAvailable ?? false, expectedMinutes,
                    summary.LastRequests?.LastApprovedRequest?.UpTo,
                    summary.LastRequests?.LastNotApprovedRequest?.UpTo,
                    time.GetLocalNow(), false);
            }, "PeriodAsync");

            // Only an online result is stored, under the same key the offline branch reads.
            access.Cache.Put("myday", key, JsonSerializer.Serialize(period, Json));
            return period;
        }
        catch (OfflineException)
        {
            // Offline: the cached period, or an empty one.
            CachedPayload? cached = access.Cache.Get("myday", key);
            // Only OfflineException is handled; any other exception goes to the caller.
            if (cached is not null)
            {
                MyDayPeriod? period = JsonSerializer.Deserialize<MyDayPeriod>(cached.Payload, Json);
                // A payload that deserializes to null falls through to the empty period.
                if (period is not null) return period with { IsOffline = true };
            }
            // The empty period has zero expected minutes and DateTimeOffset.MinValue as its time
            // stamp, unlike any fetched period.
            return new MyDayPeriod(from, to, Array.Empty<MyDayRow>(), Array.Empty<MyDayGeneralTask>(),
                false, 0, null, null, DateTimeOffset.MinValue, true);
        }
    }

    public async Task<string?> RequestApprovalAsync(DateOnly upTo)
    {
        SaperaLogin login = access.Session.Login ?? throw new InvalidOperationException("Not logged in");
        RequestMyDayApprovalResult result = await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IMyDayApiServiceAsyncClient>();
            // UpTo is local midnight at the start of upTo.
            return (await api.RequestMyDayApprovalAsync(new RequestMyDayApprovalCommand
            {
                UserId = login.UserId,
                UpTo = From(upTo)
            })).UnwrapValue();
        }, nameof(RequestApprovalAsync));

        // Only HasApprovalRequestLater yields a localized message; every other code gives null.
        return result.Code == CreateMyDayApprovalResultCode.HasApprovalRequestLater
            ? Texts.L("Der er allerede anmodet om godkendelse til en senere dag.")
            : null;
    }

    // Logs the missing time in the period onto one task.
    public async Task<int> FillMissingAsync(int taskId, DateOnly from, DateOnly to, string? description)
    {
        SaperaLogin login = access.Session.Login ?? throw new InvalidOperationException("Not logged in");
        WorklogsCreationResult result = await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IMyDayApiServiceAsyncClient>();
            // Same inclusive period as in PeriodAsync. A blank description is sent as null, any
            // other one trimmed.
            return (await api.FillMissingTaskWorklogsForPeriodAsync(new FillMissingTaskWorklogsForPeriodCommand
            {
                TaskId = taskId,
                UserId = login.UserId,
                Period = new Core.Contract.Api.Range<DateTimeOffset>(From(from), From(to.AddDays(1)).AddTicks(-1)),
                Description = string.IsNullOrWhiteSpace(description) ? null : description.Trim().ToOptional()
            })).UnwrapValue();
        }, nameof(FillMissingAsync));

        // LockedDaysExist becomes an exception with a localized message. Otherwise the minutes the
        // service reports as logged are returned.
        return result.Code == WorklogsCreationResultCode.LockedDaysExist
            ? throw new InvalidOperationException(Texts.L("Intet blev logget. Nogle af dagene er godkendt i Min dag."))
            : result.LoggedMinutes;
    }

    // The hour products she may log time on, and her default among them; cached for offline use.
    public async Task<MyDayHourProducts?> HourProductsAsync()
    {
        SaperaLogin login = access.Session.Login ?? throw new InvalidOperationException("Not logged in");
        // Formatted with the invariant culture, the same way KnownHourProducts builds it, so both
        // reach the same entry.
        var key = login.UserId.ToString(System.Globalization.CultureInfo.InvariantCulture);

        try
        {
            MyDayHourProducts products = await access.Session.CallAsync(
                clients => HourProductsAsync(clients, login.UserId, access.OrganizationalUnitId), nameof(HourProductsAsync));

            access.Cache.Put("myday_hourproducts", key, JsonSerializer.Serialize(products, Json));
            return products;
        }
        catch (OfflineException) when (access.Cache.Get("myday_hourproducts", key) is { } cached)
        {
            return JsonSerializer.Deserialize<MyDayHourProducts>(cached.Payload, Json) ?? new MyDayHourProducts([], null);
        }
    }

    /// <summary>
    /// Takes the already resolved container, so it runs inside the caller's CallAsync.
    /// </summary>
    internal static async Task<MyDayHourProducts> HourProductsAsync(IAppContainer clients, int userId, int organizationalUnitId)
    {
        TaskAssigneeOption? option = (await clients
                .Resolve<ITaskAssigneeOptionApiServiceAsyncClient>()
                .GetTaskAssigneeOptionForUserAsync(new GetTaskAssigneeOptionForUserRequest { UserId = userId }))
            .UnwrapValue()
            .GetValueOrDefault();

        // The user's own hour product ids, in their given order.
        List<int> normal = option?.HourProducts is { } shapes ? shapes.Select(it => it.ProductId).ToList() : [];

        // Without hour products of her own, the unit's worklog product setting.
        if (normal.Count == 0)
        {
            var settings = (await clients.Resolve<ISettingsApiServiceAsyncClient>()
                .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "SalesOrderCategory",
                    SettingSystemNames = ["SalesOrderWorklogProductSetting"],
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue();
            // Only an integer setting value is used; without one, normal stays empty.
            if (settings.FirstOrDefault()?.IntValue is { } fallback) normal.Add(fallback);
        }

        // The overtime product is offered too; names are looked up by id under the unit.
        var offered = normal.ToList();
        // The overtime product goes only into offered, never into normal, so it cannot become the
        // default.
        if (option?.WorkLogOvertimeProductId is { } overtime && !offered.Contains(overtime)) offered.Add(overtime);
        // With nothing to offer, no product lookup is made.
        if (offered.Count == 0) return new MyDayHourProducts([], null);

        var names = (await clients.Resolve<IProductApiServiceAsyncClient>()
            .GetProductInfosAsync(new GetProductInfosRequest { Ids = offered, OrganizationUnitId = organizationalUnitId.ToOptional() }))
            .UnwrapValue()
            .ToDictionary(it => it.Id, it => it.DisplayName);

        // Ids the product service returned no name for are dropped. A product is flagged as
        // overtime only when it is the overtime id and not also a normal product.
        var products = offered.Where(names.ContainsKey)
            .Select(it => new MyDayHourProduct(it, names[it],
                it == option?.WorkLogOvertimeProductId && !normal.Contains(it)))
            .ToList();
        // FirstOrDefault on a list of int yields 0 when no normal id has a name. For example,
        // normal 12 and 15 with only 15 named gives 15, while none named gives 0.
        int? @default = normal.FirstOrDefault(names.ContainsKey);

        // The 0 from an unmatched search turns into null here.
        return new MyDayHourProducts(products, @default > 0 ? @default : null);
    }

    /// <summary>
    /// Reads only the cache, with no service call. Null when no one is logged in, nothing is
    /// cached, or the payload deserializes to null.
    /// </summary>
    public MyDayHourProducts? KnownHourProducts()
    {
        SaperaLogin? login = access.Session.Login;
        CachedPayload? cached = login is null ? null
            : access.Cache.Get("myday_hourproducts", login.UserId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return cached is null ? null : JsonSerializer.Deserialize<MyDayHourProducts>(cached.Payload, Json);
    }

    // The order's tasks, main ones first.
    public async Task<IReadOnlyList<MyDayOrderTask>> OrderTasksAsync(int salesOrderId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            ISalesOrderApiServiceAsyncClient api = clients.Resolve<ISalesOrderApiServiceAsyncClient>();

            SalesOrder? order = (await api.GetSalesOrderAsync(new GetSalesOrderRequest
            {
                Id = salesOrderId,
                PropertiesToLoad = SalesOrderProperties.ForEdit.ToOptional()
            })).UnwrapValue().GetValueOrDefault();

            // A missing order or task list gives an empty result. The ordering is stable, so main
            // tasks come first and each group keeps its original order.
            return (order?.Tasks ?? new List<SalesOrderTaskReference>())
                .Select(it => new MyDayOrderTask(it.TaskId, it.Title, it.IsMain))
                .OrderByDescending(it => it.IsMain)
                .ToList();
        }, nameof(OrderTasksAsync));
    }

    // Creates a task of the given type on the order to log work on, and returns its id.
    public async Task<int> LoggingTaskAsync(int salesOrderId, int taskTypeId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            ISalesOrderTasksApiServiceAsyncClient api = clients.Resolve<ISalesOrderTasksApiServiceAsyncClient>();
            // Returns the id of the created task from the command result.
            return (await api.CreateSalesOrderTaskForLoggingWorkAsync(new CreateSalesOrderTaskForLoggingWorkCommand
            {
                SalesOrderId = salesOrderId,
                TaskTypeId = taskTypeId
            })).UnwrapValue().TaskId;
        }, nameof(LoggingTaskAsync));
    }

    /// <summary>
    /// Treats the date as local midnight with the local zone's offset at that instant, so daylight
    /// saving shifts are applied per date.
    /// </summary>
    private static DateTimeOffset From(DateOnly date)
    {
        DateTime local = date.ToDateTime(TimeOnly.MinValue);
        return new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local));
    }
}
