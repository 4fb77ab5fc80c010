/*
 * Describes one page of login audit overviews. Offset and Count pick the window and SortInfo the
 * order, while the Optional members filter by time ranges, IP pattern, users and organizational
 * units.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System;
using System.Collections.Generic;

public class GetLoginAuditOverviewsPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	/// <summary>
	/// FirstTimeAtRange takes a Range of nullable DateTimeOffset, while LastBlockedAt and
	/// LastSuccessAt take NullableDateRangeFilter.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> FirstTimeAtRange { get; set; }

	/// <summary>
	/// Expected to be set from the application layer.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }    = null;

	public Optional<string> IpAddressPattern { get; set; }

	public Optional<NullableDateRangeFilter> LastBlockedAt { get; set; }

	public Optional<NullableDateRangeFilter> LastSuccessAt { get; set; }

	public required int Offset { get; set; }

	public Optional<IList<int>> OrganizationalUnitIds { get; set; }

	public IList<LoginAuditOverviewSortInfo> SortInfo { get; set; } = new List<LoginAuditOverviewSortInfo>();

	public Optional<IList<int>> UserIds { get; set; }	
}
