/*
 * Requests one page of account groups, filtered by audit dates and users, name patterns, system
 * flag, kinds and organizational unit. Only Count and Offset are required. All filters are wrapped
 * in Optional, so an initializer that sets just the paging values still compiles.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountGroupPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
    public Optional<IList<int>> CreatedByUserIds { get; set; }
    public Optional<string> DisplayNamePattern { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public Optional<BoolFilterOptions> IsSystem { get; set; }
    public Optional<IList<AccountGroupKind>> Kinds { get; set; }
    public required int Offset { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    /// <summary>
    /// Starts as an empty list, so no sort order is requested unless entries are added.
    /// </summary>
    public IList<AccountGroupSortInfo> SortInfo { get; set; } = new List<AccountGroupSortInfo>();
    /// <summary>
    /// Both the display name and the system name can be matched by pattern, and the two criteria
    /// are set independently.
    /// </summary>
    public Optional<string> SystemNamePattern { get; set; }
    public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    public Optional<IList<int>> UpdatedByUserIds { get; set; }
}
