/*
 * Holds data shapes for WooCommerce sync operations. These cover the operation record with its
 * timestamps, creator, error and result code, and a paged list of operations with an optional
 * total. They also cover sort settings, progress snapshots with stage and item counts, and the
 * product mappings a sync works on. Nullable timestamps such as StartedAt and CompletedAt stay
 * null until the operation reaches those points.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class WooSyncProductInfo
    {
        public required List<WooWebshopProductMappingInfo> WebshopProductMappings { get; set; }
    }

    /// <summary>
    /// DiscardingSyncOperationId is nullable here but a plain int in
    /// WooSyncOperationProgressResult, so a missing id arrives there as 0.
    /// </summary>
    [DebuggerDisplay("WooSyncOperation Id={Id}")]
    public class WooSyncOperation
    {
        public DateTimeOffset? CompletedAt { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int CreatedBy { get; set; }

        public int? DiscardingSyncOperationId { get; set; }

        public string? Error { get; set; }

        public int Id { get; set; }

        public bool IgnorePreviousPackages { get; set; }

        public WooSyncProgress? Progress { get; set; }

        public WooSyncResultCode ResultCode { get; set; }

        public DateTimeOffset? StartedAt { get; set; }

        public int WebshopId { get; set; }

        public string? WebshopUrl { get; set; }
    }

    public class WooSyncOperationPageResult : IPageResult<WooSyncOperation>
    {
        /// <summary>
        /// Starts as an empty collection rather than null.
        /// </summary>
        public IList<WooSyncOperation> Entries { get; set; } = [];

        public int? OverallEntryCount { get; set; }
    }

    public class WooSyncOperationProgress
    {
        public Optional<WooSyncProgress> Progress { get; set; }

        public SyncOperationState State { get; set; }
    }

    public class WooSyncOperationProgressResult
    {
        public int DiscardingSyncOperationId { get; set; }

        public WooSyncOperationProgress Progress { get; set; }

        public WooSyncOperationProgressResultKind ResultKind { get; set; }
    }

    public class WooSyncOperationSortInfo
    {
        public required WooSyncOperationSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// Progress as item counts, for example CompletedItems 30 of TotalItems 120 within the current
    /// Stage.
    /// </summary>
    public class WooSyncProgress
    {
        public int CompletedItems { get; set; }

        public WooSyncStage Stage { get; set; }

        public int TotalItems { get; set; }
    }
}
