/*
 * Wraps a remote time-tracker service for the point-of-sale register, running its remote calls
 * inside the register session's CallAsync and resolving service clients from the container that
 * call supplies. The read methods fetch trackers and then batch-resolve user display names and
 * product names into dictionaries, showing the numeric id as text when a name is missing. The
 * write methods create, start, pause, complete or delete trackers, and raise Changed after the
 * session call returns so views can refresh. Every start goes through one private helper: if the
 * service reports another running tracker, the helper stops the listed trackers and retries the
 * start once.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Security.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Time trackers for the signed-in Sapera user (cashier), and the trackers of
/// a sales order, with the people currently working on it.
/// </summary>
public sealed class TimeTrackers
{
    /// <summary>
    /// Supplies the signed-in user id, the organizational unit used for product lookups, and the
    /// session that every remote call runs through.
    /// </summary>
    private readonly RegisterAccess _access;

    public TimeTrackers(RegisterAccess access)
    {
        _access = access;
    }

    /// <summary>
    /// Fires after every change to the tracker pendings so views can redraw.
    /// </summary>
    public event Action? Changed;

    /// <summary>
    /// Sapera's pending trackers for the signed-in cashier.
    /// </summary>
    public async Task<IReadOnlyList<RunningTracker>> MineAsync()
    {
        // With no signed-in user this returns an empty list without contacting the service.
        if (_access.UserId is not int userId)
        {
            return Array.Empty<RunningTracker>();
        }

        return await _access.Session.CallAsync(async clients =>
        {
            var trackers = clients.Resolve<ITimeTrackerApiServiceAsyncClient>();
            // The pending list lacks the task id, so each tracker costs one extra GetTimeTracker
            // call; n pending trackers mean n + 1 round trips.
            var pending = (await trackers.GetPendingTimeTrackersForUserAsync(
                new GetPendingTimeTrackersForUserRequest { UserId = userId })).UnwrapValue();

            var mine = new List<RunningTracker>();
            foreach (var tracker in pending.Entities)
            {
                // GetValueOrDefault yields null when the detail has no value, so that tracker gets
                // a null TaskId instead of being skipped.
                var day = (await trackers.GetTimeTrackerAsync(
                    new GetTimeTrackerRequest { Id = tracker.Id })).UnwrapValue().GetValueOrDefault();
                mine.Add(new RunningTracker(
                    tracker.Id,
                    tracker.IsStarted,
                    tracker.TrackedSeconds,
                    tracker.PendingInterval?.From,
                    day?.TaskId,
                    tracker.SalesOrder?.Id,
                    tracker.SalesOrder?.Identifier));
            }
            return mine;
        });
    }

    /// <summary>
    /// The tracker slots of a sales order — pending and completed — newest
    /// first, each with its user, task, start and end moment.
    /// </summary>
    public async Task<IReadOnlyList<OrderTracker>> ForSalesOrderAsync(int salesOrderId)
    {
        return await _access.Session.CallAsync<IReadOnlyList<OrderTracker>>(async clients =>
        {
            var trackers = clients.Resolve<ITimeTrackerApiServiceAsyncClient>();
            // Only the first 100 trackers of the order are requested, and no further pages are
            // fetched.
            var page = await trackers.GetTimeTrackerPageAsync(new GetTimeTrackerPageRequest
            {
                Offset = 0,
                Count = 100,
                SalesOrderIds = new List<int> { salesOrderId }.ToOptional(),
            });
            var trackerSlots = page.UnwrapValue().Entries;
            // Returning early here skips the user and product lookups when the order has no
            // trackers.
            if (trackerSlots.Count == 0)
            {
                return Array.Empty<OrderTracker>();
            }

            // User ids are deduplicated before the lookup, and OfType drops entries that came back
            // without a user, so those ids fall back to their number below.
            var users = (await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(new GetUsersRequest
            {
                Ids = trackerSlots.Select(it => it.UserId).Distinct().ToList().ToOptional<IList<int>>(),
            })).UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<User>().ToDictionary(it => it.Id, it => it.DisplayName);

            // Null HourProductIds are filtered out by OfType<int>; if none remain, the product
            // service is not called and an empty map is used.
            var taskIds = trackerSlots.Select(it => it.HourProductId).OfType<int>().Distinct().ToList();
            var products = taskIds.Count == 0
                ? new Dictionary<int, string>()
                : (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(new GetProductInfosRequest
                {
                    Ids = taskIds,
                    OrganizationUnitId = _access.OrganizationalUnitId.ToOptional(),
                })).UnwrapValue().ToDictionary(it => it.Id, it => it.DisplayName);

            // The final OrderByDescending on CreatedAt puts the newest first, and trackers with a
            // null CreatedAt come last, because null sorts lowest.
            return trackerSlots.Select(it =>
            {
                // Intervals are sorted by From so the first gives the start and the last gives the
                // end. A null list counts as empty, which leaves start, end and running-since
                // null.
                var intervals = (it.Intervals ?? new List<TimeTrackerInterval>()).OrderBy(interval => interval.From).ToList();
                // Names fall back to the id as text; for example, user 42 missing from the lookup
                // shows as "42". The running-since value is the latest interval that has no To.
                return new OrderTracker(
                    it.Id,
                    it.UserId,
                    users.GetValueOrDefault(it.UserId) ?? $"{it.UserId}",
                    string.IsNullOrWhiteSpace(it.Description) ? null : it.Description,
                    it.HourProductId is { } taskId ? products.GetValueOrDefault(taskId) : null,
                    it.CreatedInfo?.ModifiedAt,
                    intervals.FirstOrDefault()?.From,
                    // A completed tracker has a real end — its last interval runs
                    // to it. A pending one still runs today; its end is just when
                    // it was last touched, which completing it would overwrite.
                    it.IsCompleted
                        ? intervals.LastOrDefault()?.To ?? it.UpdatedInfo?.ModifiedAt
                        : null,
                    it.IsStarted,
                    it.IsCompleted,
                    it.TrackedSeconds,
                    intervals.LastOrDefault(interval => !interval.To.HasValue)?.From,
                    it.TaskId,
                    salesOrderId);
            }).OrderByDescending(it => it.CreatedAt).ToList();
        });
    }

    /// <summary>
    /// Sales orders that currently have a time tracker running, and the people
    /// running them — for the work list's "being worked on" indicator. A paused
    /// tracker doesn't count.
    /// </summary>
    public async Task<IReadOnlyDictionary<int, IReadOnlyList<string>>> WorkingOnOrdersAsync()
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var pending = (await clients.Resolve<ITimeTrackerApiServiceAsyncClient>()
                .GetPendingTimeTrackersAsync(new GetPendingTimeTrackersRequest())).UnwrapValue();
            // Paused trackers (IsStarted false) and trackers not linked to a sales order are left
            // out.
            var running = pending.Entities.Where(it => it.IsStarted && it.SalesOrder != null).ToList();
            if (running.Count == 0)
            {
                // The cast gives this branch the same interface type as the dictionary returned at
                // the end, so the lambda has one result type.
                return (IReadOnlyDictionary<int, IReadOnlyList<string>>)new Dictionary<int, IReadOnlyList<string>>();
            }

            var users = (await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(new GetUsersRequest
            {
                Ids = running.Select(it => it.UserId).Distinct().ToList().ToOptional<IList<int>>(),
            })).UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<User>().ToDictionary(it => it.Id, it => it.DisplayName);

            // Groups by order id and deduplicates names, so one user with two running trackers on
            // the same order is listed once. For example, users 3, 3 and 5 on order 7 give two
            // names.
            return running.GroupBy(it => it.SalesOrder!.Id)
                .ToDictionary(
                    it => it.Key,
                    it => (IReadOnlyList<string>)it.Select(tracker => users.GetValueOrDefault(tracker.UserId) ?? $"{tracker.UserId}").Distinct().ToList());
        });
    }

    /// <summary>
    /// Opens and starts a tracker for Sapera's signed-in cashier. See
    /// <see cref="StartForAsync"/>.
    /// </summary>
    public async Task StartAsync(int? taskId, int? salesOrderId, int? hourProductId)
    {
        // Throws a localized message instead of opening a tracker with no user.
        if (_access.UserId is not int userId)
        {
            throw new InvalidOperationException(Texts.L("Kassen er ikke logget på Sapera."));
        }

        // The cashier path sends no description.
        await StartForAsync(userId, taskId, salesOrderId, hourProductId, null);
    }

    /// <summary>
    /// Opens and starts a tracker for the given user. Sapera only lets a user
    /// hold a single running tracker, so any other one stops first.
    /// </summary>
    public async Task StartForAsync(int userId, int? taskId, int? salesOrderId, int? hourProductId, string? description)
    {
        await _access.Session.CallAsync(async clients =>
        {
            var trackers = clients.Resolve<ITimeTrackerApiServiceAsyncClient>();
            // Creation and start run inside one session call. Task, order and hour product are
            // only set when they have a value, a blank description is omitted, and any other
            // description is trimmed.
            var created = await trackers.CreateTimeTrackerAsync(new CreateTimeTrackerCommand
            {
                UserId = userId,
                ModelUpdates = new List<IModelUpdateContract<TimeTracker>>
                {
                    new ChangeTimeTrackerModelUpdate
                    {
                        TaskId = taskId is { } task ? new Optional<int?> { Value = task } : null,
                        SalesOrderId = salesOrderId is { } order ? new Optional<int?> { Value = order } : null,
                        HourProductId = hourProductId is { } hourProduct ? new Optional<int?> { Value = hourProduct } : null,
                        Description = string.IsNullOrWhiteSpace(description) ? null : description.Trim().ToOptional(),
                    },
                },
            });
            // The new id is needed to start the tracker and is the value this session call
            // returns.
            var id = created.UnwrapValue().Id;

            // Starting stops the user's other running trackers if the service reports a conflict.
            await StartAsync(clients, id);
            return id;
        });

        // Changed is raised only if the session call finishes without throwing.
        Changed?.Invoke();
    }

    /// <summary>
    /// Resumes a paused tracker — the clock runs again, and any other tracker
    /// running for the same user stops first.
    /// </summary>
    public async Task ResumeAsync(int trackerId)
    {
        await _access.Session.CallAsync(async clients =>
        {
            await StartAsync(clients, trackerId);
            return true;
        });

        Changed?.Invoke();
    }

    /// <summary>
    /// Shared by StartForAsync and ResumeAsync so both handle a conflicting running tracker the
    /// same way.
    /// </summary>
    private static async Task StartAsync(IAppContainer clients, int trackerId)
    {
        var trackers = clients.Resolve<ITimeTrackerApiServiceAsyncClient>();
        var started = (await trackers.StartTimeTrackerAsync(new StartTimeTrackerCommand
        {
            TimeTrackerId = trackerId,
        })).UnwrapValue();
        // Every result code other than AnotherTimeTrackerIsRunning ends the method here with no
        // retry.
        if (started.Code != StartTimeTrackerResultCode.AnotherTimeTrackerIsRunning)
        {
            return;
        }

        // Stops each tracker the service named as running; a null list stops nothing. The retry
        // that follows is made once, and its result code is not inspected.
        foreach (var otherId in started.RunningTrackerIds ?? Array.Empty<int>())
        {
            (await trackers.StopTimeTrackerAsync(new StopTimeTrackerCommand
            {
                TimeTrackerId = otherId,
            })).UnwrapValue();
        }

        (await trackers.StartTimeTrackerAsync(new StartTimeTrackerCommand
        {
            TimeTrackerId = trackerId,
        })).UnwrapValue();
    }

    /// <summary>
    /// Completes every pending tracker of the order in one call. It returns the ids of trackers
    /// whose worklog day was already approved so the caller can report them, and it raises Changed
    /// only when at least one result came back.
    /// </summary>
    public async Task<IReadOnlyList<int>> CompleteForSalesOrderAsync(int salesOrderId)
    {
        var results = await _access.Session.CallAsync(async clients =>
            (await clients
                .Resolve<ITimeTrackerApiServiceAsyncClient>()
                .CompletePendingTimeTrackersForSalesOrderAsync(new CompletePendingTimeTrackersForSalesOrderCommand
                {
                    SalesOrderId = salesOrderId,
                }))
                .UnwrapValue());

        if (results.Count > 0)
        {
            Changed?.Invoke();
        }

        return results
            .Where(it => it.Code == CompleteTimeTrackerResultCode.WorklogDayAlreadyApproved)
            .Select(it => it.TimeTrackerId)
            .ToList();
    }

    /// <summary>
    /// Pauses a tracker — it keeps its logged time and can be resumed later.
    /// </summary>
    public async Task PauseAsync(int trackerId)
    {
        // Pausing uses the stop command; the tracker stays pending and ResumeAsync can start it
        // again.
        await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ITimeTrackerApiServiceAsyncClient>().StopTimeTrackerAsync(new StopTimeTrackerCommand
            {
                TimeTrackerId = trackerId,
            })).UnwrapValue());

        Changed?.Invoke();
    }

    /// <summary>
    /// Completes the tracker in Sapera; throws with a message when Sapera
    /// cannot book its time.
    /// </summary>
    public async Task CompleteAsync(RunningTracker tracker)
    {
        var result = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ITimeTrackerApiServiceAsyncClient>().CompleteTimeTrackerAsync(new CompleteTimeTrackerCommand
            {
                TimeTrackerId = tracker.Id,
                TaskId = tracker.TaskId is { } taskId ? new Optional<int?> { Value = taskId } : null,
                SalesOrderId = tracker.SalesOrderId is { } salesOrderId ? salesOrderId.ToOptional() : null,
            })).UnwrapValue());
        // Changed fires before the result code is checked, so views refresh even when the method
        // then throws.
        Changed?.Invoke();

        // Completed and AlreadyCompleted count as success. The two codes that mean the time cannot
        // be booked become localized messages, and any other value throws through ExhaustiveMatch.
        var message = result.Code switch
        {
            CompleteTimeTrackerResultCode.Completed => null,
            CompleteTimeTrackerResultCode.AlreadyCompleted => null,
            CompleteTimeTrackerResultCode.TaskCannotBeDetermined => Texts.L("Sapera kan ikke afgøre, hvilken opgave tiden hører til."),
            CompleteTimeTrackerResultCode.WorklogDayAlreadyApproved => Texts.L("Dagen er allerede godkendt — tiden kan ikke registreres på den."),
            _ => throw ExhaustiveMatch.Failed(result.Code),
        };
        if (message is not null)
        {
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Deletes the given trackers one after another inside a single session call; with no ids, no
    /// request is sent but Changed still fires.
    /// </summary>
    public async Task DeleteAsync(params int[] trackerIds)
    {
        await _access.Session.CallAsync(async clients =>
        {
            // The client is resolved again on each pass through the loop rather than once before
            // it.
            foreach (var trackerId in trackerIds)
            {
                (await clients.Resolve<ITimeTrackerApiServiceAsyncClient>().DeleteTimeTrackerAsync(new DeleteTimeTrackerCommand
                {
                    TimeTrackerId = trackerId,
                })).UnwrapValue();
            }
            return true;
        });

        Changed?.Invoke();
    }
}
