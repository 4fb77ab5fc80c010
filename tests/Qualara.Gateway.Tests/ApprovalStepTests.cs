/*
 * Runs the gateway app in-process on a free loopback port and reaches it through the Financial and
 * Scheduling service clients. Those clients are resolved from a container that registers the core
 * contract module and the two client assemblies' ModuleInit types. Each test starts and disposes
 * its own gateway through IAsyncLifetime. The tests check purchase and sales order state changes,
 * day approval requests, splitting worklogs, filling missing time and the weekly work schedule,
 * all for user 1 and task 1.
 */
using Microsoft.AspNetCore.Builder;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>A purchase order's approval steps (Approvals.cs) and Min dag's approval request, worklog split, fill and schedule (MyDay.cs),
/// through the Financial and Scheduling clients, with the data file the stand-in ships with (user 1's day: 450 minutes).</summary>
public sealed class ApprovalStepTests : IAsyncLifetime
{
    /// <summary>
    /// Midnight at a +1 hour offset; WorklogAsync dates every worklog here, and DayAsync and the
    /// period tests count days from it.
    /// </summary>
    private static readonly DateTimeOffset Monday = new(2026, 3, 2, 0, 0, 0, TimeSpan.FromHours(1));
    private WebApplication _gateway = null!;
    private IAppContainer _clients = null!;

    private IMyDayApiServiceAsyncClient MyDays => _clients.Resolve<IMyDayApiServiceAsyncClient>();
    private ITaskWorklogApiServiceAsyncClient Worklogs => _clients.Resolve<ITaskWorklogApiServiceAsyncClient>();

    public async Task InitializeAsync()
    {
        // Port 0 lets the server choose a free port, which is read back from _gateway.Urls after
        // start. RequestLog and Clients are passed empty.
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", "", "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        var builder = new AppContainerBuilder();
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(builder);
        // Each assembly's module type is found by the assembly name plus ".ModuleInit" and created
        // even when it is not public. throwOnError makes a missing type fail setup instead of
        // yielding null.
        foreach (var assembly in new[] { typeof(PurchaseOrder).Assembly, typeof(TaskWorklog).Assembly })
            ((IModuleRegistrar)Activator.CreateInstance(assembly.GetType(assembly.GetName().Name + ".ModuleInit", throwOnError: true)!, nonPublic: true)!).RegisterComponents(builder);
        // The clients call the gateway's single bound URL; Single throws if the gateway listens on
        // more than one.
        builder.RegisterInstance(new WebClientConfiguration { BaseAddress = _gateway.Urls.Single() });
        // An empty key-value configuration for components that require one.
        builder.RegisterInstance<IKeyValueConfiguration>(new NoKeys());
        _clients = builder.Build();
    }

    public async Task DisposeAsync() => await _gateway.DisposeAsync();

    /// <summary>
    /// Given a start, the worklog is timed from start to start + minutes, so 60 at 540 covers
    /// 540–600. Without a start, both times stay null and only the duration is logged. Returns the
    /// new worklog's id.
    /// </summary>
    private async Task<int> WorklogAsync(int minutes, int? start = null) => (await Worklogs.CreateTaskWorklogAsync(new CreateTaskWorklogCommand
    {
        TaskId = 1, UserId = 1, WorklogDate = Monday, TimeSpentMinutes = minutes,
        StartTimeInMinutes = start is null ? null : start.Value.ToOptional(), EndTimeInMinutes = start is null ? null : (start.Value + minutes).ToOptional()
    })).UnwrapValue();

    /// <summary>
    /// Flattens the worklogs of user 1's general tasks from Monday up to the given end and orders
    /// them by id, so assertions compare a fixed sequence.
    /// </summary>
    private async Task<List<TaskWorklog>> DayAsync(DateTimeOffset to) =>
        (await MyDays.GetMyDaySummaryAsync(new GetMyDaySummaryRequest { UserId = 1, Period = new Range<DateTimeOffset>(Monday, to) })).UnwrapValue()
            .GeneralTasks.SelectMany(it => it.WorkLogs).OrderBy(it => it.Id).ToList();

    [Fact]
    public async Task A_purchase_order_asked_for_approval_is_pending_rejected_a_draft_and_approved_ordered()
    {
        var orders = _clients.Resolve<IPurchaseOrderApiServiceAsyncClient>();
        var id = (await orders.CreatePurchaseOrderAsync(new CreatePurchaseOrderCommand { ModelUpdates = [] })).UnwrapValue().Id;
        // Re-reads the order on each call, so every assertion sees the state after the preceding
        // command.
        async Task<PurchaseOrderState> StateAsync() => (await orders.GetPurchaseOrderAsync(new GetPurchaseOrderRequest { Id = id })).UnwrapValue().GetValueOrDefault()!.State;

        (await orders.RequestApprovalOnPurchaseOrderAsync(new RequestApprovalOnPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue();
        Assert.Equal(PurchaseOrderState.PendingApproval, await StateAsync());
        (await orders.RejectPurchaseOrderAsync(new RejectPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue();
        // Rejecting a pending order returns it to Draft, from which approval can be requested
        // again.
        Assert.Equal(PurchaseOrderState.Draft, await StateAsync());
        (await orders.RequestApprovalOnPurchaseOrderAsync(new RequestApprovalOnPurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue();
        (await orders.ApprovePurchaseOrderAsync(new ApprovePurchaseOrderCommand { PurchaseOrderId = id })).UnwrapValue();
        Assert.Equal(PurchaseOrderState.Ordered, await StateAsync());
    }

    [Fact]
    public async Task A_sales_order_completed_reads_completed_and_capturing_its_payment_is_refused()
    {
        var orders = _clients.Resolve<ISalesOrderApiServiceAsyncClient>();
        var id = (await orders.CreateSalesOrderAsync(new CreateSalesOrderCommand { ModelUpdates = [] })).UnwrapValue().SalesOrder.Id;

        var completed = (await orders.CompleteSalesOrderAsync(new CompleteSalesOrderCommand { SalesOrderId = id })).UnwrapValue();
        // Completion must succeed and produce an invoice id.
        Assert.Equal((CompleteSalesOrderFlowResultCode.Success, true), (completed.Code, completed.InvoiceId is not null));
        Assert.Equal(SalesOrderState.Completed, (await orders.GetSalesOrderAsync(new GetSalesOrderRequest { Id = id })).UnwrapValue().GetValueOrDefault()!.State);
        // The refused capture surfaces as an InvalidOperationException when its reply is
        // unwrapped.
        await Assert.ThrowsAsync<InvalidOperationException>(async () => (await orders.CaptureSalesOrderPaymentAsync(new CaptureSalesOrderPaymentCommand { SalesOrderId = id })).UnwrapValue());
    }

    [Fact]
    public async Task A_day_asked_for_approval_reads_requested_and_an_earlier_day_is_refused()
    {
        var requested = (await MyDays.RequestMyDayApprovalAsync(new RequestMyDayApprovalCommand { UserId = 1, UpTo = Monday.AddDays(4) })).UnwrapValue();
        var earlier = (await MyDays.RequestMyDayApprovalAsync(new RequestMyDayApprovalCommand { UserId = 1, UpTo = Monday })).UnwrapValue();

        // A request already reaches Monday + 4 days, so asking up to Monday is refused with
        // HasApprovalRequestLater and points at that existing request.
        Assert.Equal((CreateMyDayApprovalResultCode.HasApprovalRequestLater, requested.CreatedApprovalRequestId), (earlier.Code, earlier.ExistedApprovalRequestId));
        var summary = (await MyDays.GetMyDaySummaryAsync(new GetMyDaySummaryRequest { UserId = 1, Period = new Range<DateTimeOffset>(Monday, Monday.AddDays(7)) })).UnwrapValue();
        Assert.Equal(Monday.AddDays(4), summary.LastRequests.LastNotApprovedRequest.UpTo);
    }

    [Fact]
    public async Task A_split_worklog_is_kept_as_two_the_part_at_its_end()
    {
        var id = await WorklogAsync(60, 540);

        // The worklog runs 60 minutes from 540 to 600; 20 of those minutes are split off under a
        // new description.
        var split = (await Worklogs.SplitTaskWorklogAsync(new SplitTaskWorklogCommand { WorklogId = id, Minutes = 20, Description = "Opdelt".ToOptional() })).UnwrapValue();

        Assert.Equal(SplitTaskWorklogResultKind.Success, split.Kind);
        // The original keeps the first 40 minutes (540–580) and no description. The new worklog
        // takes the last 20 minutes (580–600) and the given description.
        Assert.Equal([(id, 40, 540, 580, null), (split.SplitWorklogId!.Value, 20, 580, 600, "Opdelt")],
            (await DayAsync(Monday.AddDays(1))).Select(w => (w.Id, w.TimeSpentMinutes, w.StartTimeInMinutes, w.EndTimeInMinutes, w.Description)));
    }

    [Fact]
    public async Task Filling_a_period_logs_what_each_weekday_lacks_of_the_planned_day()
    {
        await WorklogAsync(150);

        // The period starts two days before Monday and ends one tick before Wednesday, so it
        // covers the weekend plus Monday and Tuesday. Monday gets the 300 minutes its 150 logged
        // minutes leave short of 450, and Tuesday gets the full 450, giving 2 days and 750
        // minutes. The weekend days get nothing.
        var filled = (await MyDays.FillMissingTaskWorklogsForPeriodAsync(new FillMissingTaskWorklogsForPeriodCommand
            { TaskId = 1, UserId = 1, Period = new Range<DateTimeOffset>(Monday.AddDays(-2), Monday.AddDays(2).AddTicks(-1)) })).UnwrapValue();

        Assert.Equal((2, 300 + 450), (filled.LoggedDays, filled.LoggedMinutes));
        // DayAsync returns the worklogs in id order: the 150 logged above, then the 300 and 450
        // added by filling.
        Assert.Equal([150, 300, 450], (await DayAsync(Monday.AddDays(2))).Select(w => w.TimeSpentMinutes));
    }

    [Fact]
    public async Task A_weeks_schedule_plans_each_weekday_and_no_weekend_day()
    {
        // The period runs from Monday's date to one tick before the following Monday, a whole
        // week.
        var schedule = (await _clients.Resolve<ITaskAssigneeOptionApiServiceAsyncClient>().GetTaskAssigneeWorkScheduleAsync(new GetTaskAssigneeWorkScheduleRequest
            { UserIds = [1], Period = new Range<DateTime>(Monday.Date, Monday.Date.AddDays(7).AddTicks(-1)) })).UnwrapValue();

        // Exactly five entries, Monday to Friday at 450 minutes each, are expected; the weekend
        // days are absent rather than listed with zero.
        Assert.Equal(Enumerable.Range(0, 5).Select(day => (Monday.Date.AddDays(day), (int?)450)), schedule.Select(it => (it.Date, it.MinutesPerDay)));
    }

    private sealed class NoKeys : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
