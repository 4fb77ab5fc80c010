/*
 * Runs each of Sapera's data health checks that the current user may see and gathers those with
 * findings into a HealthCheckReport. It reads up to 200 checks in one page and skips
 * administrator-only checks for non-administrators. It then performs each check in turn, keeping
 * one group per check with its finding count, highest priority and up to five samples ordered by
 * priority. If the check list cannot be read, a failed report is returned. A failure in a single
 * check becomes an error line and the remaining checks still run. Cancellation is never caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Sapera's own data health check through <see cref="IDataHealthCheckApiServiceClient"/>. Only the rules the current user may see are run.
/// </summary>
public static class SaperaDataHealthCheckApi
{
    private const int ChecksToRead = 200;
    private const int SamplesPerCheck = 5;

    public static HealthCheckReport Run(ModelController modelController, CancellationToken cancellationToken)
    {
        string platform = modelController.ActiveSessionInfo.TargetPlatform;
        string? tenant = modelController.ActiveSessionInfo.Tenant;
        IDataHealthCheckApiServiceClient client = modelController.Resolve<IDataHealthCheckApiServiceClient>();
        IList<DataHealthCheck> checks;
        try
        {
            // Only the first page of up to ChecksToRead checks is read, so checks beyond that are
            // never run.
            checks = client.GetDataHealthCheckPage(new GetDataHealthCheckPageRequest { Offset = 0, Count = ChecksToRead }).UnwrapValue().Entries;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            return new(false, "Saperas health check kunne ikke læses: " + ex.Message, platform, null, tenant, null, 0,
                Array.Empty<HealthCheckGroup>(), Array.Empty<string>(), null);
        }
        bool administrator = modelController.Model.IsAdministrator;
        var fund = new List<HealthCheckGroup>();
        var errors = new List<string>();
        int total = 0;
        foreach (DataHealthCheck check in checks.Where(it => administrator || !it.IsAccessibleForAdministratorsOnly))
        {
            cancellationToken.ThrowIfCancellationRequested();
            PerformDataHealthCheckResult result;
            try
            {
                result = client.PerformDataHealthCheck(new PerformDataHealthCheckCommand { HealthCheckId = check.Id }).UnwrapValue();
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                errors.Add(check.DisplayName + ": FEJLEDE: " + ex.Message);
                continue;
            }
            // Checks with no findings add no group, so an empty group list means nothing was
            // found.
            if (result.TotalItemsCount == 0)
            {
                continue;
            }
            total += result.TotalItemsCount;
            IList<DataHealthCheckResultItem> items = result.Items ?? new List<DataHealthCheckResultItem>();
            // The group's priority is the smallest mapped value among the returned items, with 1
            // for High. It is null when the result carries no items even though TotalItemsCount is
            // positive. The detail text is the first non-blank item detail.
            fund.Add(new HealthCheckGroup(
                check.DisplayName,
                check.ScopeKind == DataHealthCheckScopeKind.StockMetadata ? "Lager" : "Regnskab",
                items.Count == 0 ? null : items.Min(it => Prio(it.Priority)),
                result.TotalItemsCount,
                null,
                items.Select(it => it.Details).FirstOrDefault(it => !string.IsNullOrWhiteSpace(it)),
                items.OrderBy(it => Prio(it.Priority)).Take(SamplesPerCheck).Select(it => new HealthCheckSample(
                    null, it.Warning, string.IsNullOrWhiteSpace(it.EntityIdentifier) ? null : it.EntityIdentifier, null, it.Details, null)).ToList()));
        }
        // Groups sort by priority with null last, then by finding count, largest first. Example:
        // groups with priority 2 and count 4, priority 1 and count 1, and null priority with count
        // 9 come out in the order 1, 2, null.
        List<HealthCheckGroup> groups = fund.OrderBy(it => it.Prio ?? int.MaxValue).ThenByDescending(it => it.Count).ToList();
        return new(true,
            groups.Count == 0 ? "Saperas health check fandt intet." : $"{total} fund i {groups.Count} tjek (Saperas health check).",
            platform, null, tenant, DateTime.Now, total, groups, errors, null);
    }

    /// <summary>
    /// Lower numbers rank higher, and every priority other than Normal and High maps to 3.
    /// </summary>
    private static int Prio(DataHealthCheckWarningPriorityKind priority) => priority switch
    {
        DataHealthCheckWarningPriorityKind.Normal => 2,
        DataHealthCheckWarningPriorityKind.High => 1,
        _ => 3
    };
}
