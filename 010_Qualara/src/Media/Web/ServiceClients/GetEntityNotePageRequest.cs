using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get a page of the EntityNote. The response is of type EntityNotePagedResult.
/// </summary>
public class GetEntityNotePageRequest : IRequest, IGetEntryPageRequestBase
{
  public GetEntityNotePageRequest()
  {
    // Starts empty, so leaving it untouched requests the default order.
    SortInfo = new List<EntityNoteSortInfo>();
  }
  /// <summary>
  /// Get or set the Count for the page.
  /// </summary>
  public required int Count { get; set; }

  /// <summary> Filter by Created At </summary>
  public Optional<Range<DateTimeOffset?>?> CreatedAt
  {
    // Nullable bounds let one side of the range stay open.
    get;
    set;
  }

  /// <summary> Filter by Created By UserIds </summary>
  public Optional<IList<int>?> CreatedByUserIds
  {
    get;
    set;
  }

  /// <summary> Filter by Date</summary>
  public Optional<NullableDateRangeFilter?> Date
  {
    // Nullable filter inside Optional: omitted, null and set are distinct states.
    get;
    set;
  }

  /// <summary> Filter by folder ids </summary>
  public Optional<NullableEntityIdsFilter?> FolderIdsFilter
  {
    get;
    set;
  }

  /// <summary>
  /// whether IncludeOverallEntryCount should be included in output.
  /// </summary>
  public bool? IncludeOverallEntryCount
  {
    // Leave null unless the OverallEntryCount total is needed.
    get;
    set;
  }

  /// <summary> Note pattern </summary>
  public Optional<string?> NotePattern
  {
    get;
    set;
  }

  /// <summary>
  /// Get or set the Offset for the page.
  /// </summary>
  public required int Offset { get; set; }

  /// <summary> Filter by OrganizationalUnit ids </summary>
  public Optional<NullableEntityIdsFilter?> OrganizationalUnitIdsFilter
  {
    // Nullable ids filter, so the request can be distinct from leaving the filter out.
    get;
    set;
  }

  /// <summary> Filter by Owner details </summary>
  public Optional<NullableEntityNoteOwnersFilter?> OwnersFilter
  {
    // Filters notes by the owning record's details.
    get;
    set;
  }

  /// <summary> Search pattern </summary>
  public Optional<string?> SearchPattern
  {
    // Optional pattern, kept apart from the Note and Subject patterns.
    get;
    set;
  }

  /// <summary> The search sort info. </summary>
  public IList<EntityNoteSortInfo> SortInfo
  {
    get;
    set;
  }

  /// <summary>Subject pattern </summary>
  public Optional<string?> SubjectPattern
  {
    get;
    set;
  }

  /// <summary> Filter by Updated At </summary>
  public Optional<Range<DateTimeOffset?>?> UpdatedAt
  {
    // Either bound may be null for an open-ended range.
    get;
    set;
  }

  /// <summary> Filter by Updated By UserIds </summary>
  public Optional<IList<int>?> UpdatedByUserIds
  {
    get;
    set;
  }
}
