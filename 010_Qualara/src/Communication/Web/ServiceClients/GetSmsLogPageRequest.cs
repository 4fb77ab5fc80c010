using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// The request to return an SMS messages collection metadata by the provided filter.
/// </summary>
public class GetSmsLogPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Starts empty so sort keys can be added; leaving it empty requests no explicit ordering.
    /// </summary>
    public GetSmsLogPageRequest()
    {
        this.SortInfo = new List<SmsMessageSortInfo>();
    }

    /// <summary>
    /// The relevant actor Id.
    /// </summary>
    public Optional<int> ActorId { get; set; }

    /// <inheritdoc />
    public required int Count { get; set; }

    /// <summary>
    /// The date range to match.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedDateRange { get; set; }

    /// <summary>
    /// The SMS entity relation kind to filter by.
    /// </summary>
    public Optional<SmsEntityRelation> EntityRelation { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    /// <inheritdoc />
    public required int Offset { get; set; }

    /// <summary>
    /// The relevant organizational unit Ids.
    /// </summary>
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <summary>
    /// The pattern to match the phone numbers. 
    /// </summary>
    public Optional<string> PhoneNumberPattern { get; set; }

    /// <summary>
    /// The list of SMS status kinds to filter by.
    /// </summary>
    public Optional<List<SmsStatusKind>> SmsStatuses { get; set; }

    /// <summary>
    /// The SMS text pattern to be bound to this request.
    /// </summary>
    public Optional<string> SmsTextPattern { get; set; }

    /// <inheritdoc />
    public IList<SmsMessageSortInfo> SortInfo { get; set; }
}
