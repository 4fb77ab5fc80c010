using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Online task-worklog reads and edits tied to a specific sales order. The sales order's worklogs
/// are read through the Financial service.
/// </summary>
public sealed class SalesOrderWorklogs
{
    private readonly RegisterAccess access;

    public SalesOrderWorklogs(RegisterAccess access)
    {
        this.access = access;
    }

    /// <summary>All task worklogs on the sales order (across all users), with the worker's
    /// name, the product, and whether the day is locked. Empty if the order has none.</summary>
    public async Task<IReadOnlyList<OrderWorklog>> ListAsync(int salesOrderId) =>
        await access.Session.CallAsync(async clients =>
        {
            var worklogResponse = await clients.Resolve<ISalesOrderTasksApiServiceAsyncClient>().GetSalesOrderWorklogsAsync(
                new GetSalesOrderWorklogsRequest { SalesOrderId = salesOrderId });
            var worklogs = worklogResponse.UnwrapValue().Entities;
            // Returning early skips the user, lock and product lookups, so an order without
            // worklogs makes just one service call.
            if (worklogs.Count == 0)
            {
                return (IReadOnlyList<OrderWorklog>)Array.Empty<OrderWorklog>();
            }

            // Distinct so each user is fetched once; the same list drives both the name lookup and
            // the lock lookup.
            var userIds = worklogs.Select(it => it.UserId).Distinct().ToList();
            var usersResponse = await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(new GetUsersRequest
            {
                Ids = userIds.ToOptional<IList<int>>()
            });
            // Users that come back empty are dropped by OfType, so their worklogs fall back to the
            // numeric user id as the name.
            var users = usersResponse.UnwrapValue()
                .Select(it => it.GetValueOrDefault())
                .OfType<User>()
                .ToDictionary(it => it.Id, it => it.DisplayName);

            // Per-user lock date (the date up to which the day's locked). A rejected lock query just
            // means no rows are marked locked, they just stay editable.
            var locks = new Dictionary<int, DateTimeOffset>();
            var lockResponse = await clients.Resolve<IUserWorklogLockApiServiceAsyncClient>().GetUserWorklogLocksAsync(new GetUserWorklogLocksRequest
            {
                UserIds = userIds
            });
            // Only a BadRequest rejection is tolerated here; any other error still reaches
            // UnwrapValue on the next line, which can then fail the whole listing.
            if (!lockResponse.IsError(ErrorCode.Validation))
            {
                foreach (var entry in lockResponse.UnwrapValue())
                {
                    var lockedUpTo = entry.GetValueOrDefault()?.LockedUpTo;
                    // A user whose lock has no LockedUpTo date gets no entry, so none of that
                    // user's rows count as locked.
                    if (lockedUpTo is { } it) locks[entry.Key] = it;
                }
            }

            // Resolve the names of the linked hour products; worklogs without a product get no name.
            var productIds = worklogs
                .Select(it => it.HourProductId)
                .OfType<int>()
                .Distinct()
                .ToList();
            // The product call is skipped when no worklog has a product, since there are no ids to
            // ask for.
            var products = productIds.Count == 0
                ? new Dictionary<int, string>()
                : (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(new GetProductInfosRequest
                {
                    Ids = productIds,
                    OrganizationUnitId = access.OrganizationalUnitId.ToOptional()
                })).UnwrapValue()
                .ToDictionary(it => it.Id, it => it.DisplayName);

            return (IReadOnlyList<OrderWorklog>)worklogs
                .Select(it => new OrderWorklog(
                    it.Id,
                    it.TaskId,
                    it.WorklogDate,
                    it.UserId,
                    users.GetValueOrDefault(it.UserId) ?? $"{it.UserId}",
                    it.StartTimeInMinutes,
                    it.EndTimeInMinutes,
                    it.TimeSpentMinutes,
                    it.BookedMinutes,
                    it.IsBooked,
                    locks.TryGetValue(it.UserId, out var lockedUpTo) && it.WorklogDate.Date <= lockedUpTo.Date,
                    string.IsNullOrWhiteSpace(it.Description) ? null : it.Description,
                    it.HourProductId,
                    it.HourProductId is { } productId ? products.GetValueOrDefault(productId) : null))
                .OrderByDescending(it => it.Date)
                .ThenByDescending(it => it.StartMinutes)
                .ToList();
        }, nameof(ListAsync));

    /// <summary>
    /// The hour-registration products a worklog can be linked to for the given user. Same source
    /// as <see cref="MyDays.HourProductsAsync"/>.
    /// </summary>
    public async Task<MyDayHourProducts> HourProductsAsync(int userId) =>
        await access.Session.CallAsync(clients => MyDays.HourProductsAsync(clients, userId, access.OrganizationalUnitId),
            nameof(HourProductsAsync));

    /// <summary>Updates a worklog's date, start, end, duration, description, and product.</summary>
    public async Task UpdateAsync(int worklogId, DateTimeOffset date, int? startMinutes, int? endMinutes, int minutes, string description, int? hourProductId)
    {
        await access.Session.CallAsync(async clients =>
        {
            var command = new UpdateTaskWorklogCommand
            {
                EntityId = worklogId
            };

            // Explicit product link update: sending no product clears the link.
            command.ModelUpdates =
            [
                new ChangeTaskWorklogModelUpdate
                {
                    // Every field is sent in the update, so a null start, end or product clears
                    // the stored value rather than leaving it as it was.
                    WorklogDate = date.ToOptional(),
                    StartTimeInMinutes = new() { Value = startMinutes },
                    EndTimeInMinutes = new() { Value = endMinutes },
                    TimeSpentMinutes = minutes.ToOptional(),
                    Description = new() { Value = string.IsNullOrWhiteSpace(description) ? null : description.Trim() },
                    HourProductId = new() { Value = hourProductId }
                }
            ];

            return (await clients.Resolve<ITaskWorklogApiServiceAsyncClient>().UpdateTaskWorklogAsync(command))
                .UnwrapValue();
        }, nameof(UpdateAsync));
    }

    /// <summary>Splits the unbooked part of a worklog into a new worklog after it. Returns the error
    /// message to show, or null on success.</summary>
    public async Task<string?> SplitAsync(int worklogId, int minutes, int? hourProductId, string? description)
    {
        var kind = await access.Session.CallAsync(async clients =>
        {
            var response = await clients.Resolve<ITaskWorklogApiServiceAsyncClient>().SplitTaskWorklogAsync(new SplitTaskWorklogCommand
            {
                WorklogId = worklogId,
                Minutes = minutes,
                HourProductId = hourProductId.HasValue ? hourProductId.GetValueOrDefault().ToOptional() : null,
                Description = string.IsNullOrWhiteSpace(description) ? null : description.Trim().ToOptional()
            });

            return response.UnwrapValue().Kind;
        }, nameof(SplitAsync));

        // Only Accepted counts as success; the two known rejections become localized messages, and
        // any other kind throws so a new result kind cannot pass through silently.
        return kind switch
        {
            SplitTaskWorklogResultKind.Success => null,
            SplitTaskWorklogResultKind.NotEnoughUnbookedTime => Texts.L("Tidsregistreringen har ikke så meget ubogført tid."),
            SplitTaskWorklogResultKind.TimeRangeTooShort => Texts.L("Tidsrummet er for kort til at opdele."),
            _ => throw ExhaustiveMatch.Failed(kind)
        };
    }

    /// <summary>
    /// Removes the worklog by id; an error response is raised by UnwrapValue rather than returned.
    /// </summary>
    public async Task DeleteAsync(int worklogId) =>
        await access.Session.CallAsync(async clients =>
            (await clients.Resolve<ITaskWorklogApiServiceAsyncClient>()
                .RemoveTaskWorklogAsync(new RemoveTaskWorklogCommand { EntityId = worklogId })).UnwrapValue(), nameof(DeleteAsync));
}
