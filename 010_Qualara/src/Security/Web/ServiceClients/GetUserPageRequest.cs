/*
 * Describes one page of users. Offset and Count are required and pick the window, and SortInfo
 * starts empty and sets the order. Every other member except IncludeOverallEntryCount is an
 * Optional filter on names, units, login dates, updaters, disabled state or excluded ids.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class GetUserPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<string> DisplayNamePattern { get; set; }

	public Optional<bool> FilterByAccessibleOrganizationalUnits { get; set; }

	public Optional<IList<int>> IdsToExclude { get; set; }

	public Optional<bool> IncludeDisabled { get; set; }

	/// <summary>
	/// Expected to be set from the application layer.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }    = null;

	/// <summary>
	/// LastLoggedInAt and LastLoggedInWithRefreshTokenAt both take a NullableDateRangeFilter, so
	/// each login kind is filtered by its own date range.
	/// </summary>
	public Optional<NullableDateRangeFilter> LastLoggedInAt { get; set; }

	public Optional<NullableDateRangeFilter> LastLoggedInWithRefreshTokenAt { get; set; }

	public Optional<string> NamePattern { get; set; }

	public required int Offset { get; set; }

	public Optional<IList<int>> OrganizationalUnitIds { get; set; }

	public Optional<string> SearchPattern { get; set; }

	public IList<UserSortInfo> SortInfo { get; set; } = new List<UserSortInfo>();

	public Optional<IList<int>> UpdatedByUserIds { get; set; }
}
