/*
 * Describes one page of an email query. Offset and Count pick the slice and SortInfo sets the
 * order. Each Optional property is a filter, and Optional exposes HasValue, so an unset filter can
 * be told apart from a set one. Count and Offset are required, so an object initializer that
 * leaves either out does not compile.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailsPageRequest : IRequest, IGetEntryPageRequestBase
{
    public GetEmailsPageRequest()
    {
        // SortInfo starts as an empty list, so it is not null unless a caller assigns null.
        SortInfo = new List<EmailSortInfo>();
    }

    /// <inheritdoc />
    public required int Count { get; set; }

    public Optional<string> ErrorMessagePattern { get; set; }

    public Optional<IList<int>> ExcludedIds { get; set; }

    public Optional<ExternalEmailSource> ExternalEmailSource { get; set; }

    /// <inheritdoc cref="IGetEntryPageRequestBase.IncludeOverallEntryCount" />
    public bool? IncludeOverallEntryCount { get; set; }

    /// <inheritdoc />
    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    public Optional<int> RecipientActorId { get; set; }

    public Optional<string> RecipientPattern { get; set; }

    public Optional<string> SenderPattern { get; set; }

    /// <inheritdoc /> 
    public IList<EmailSortInfo> SortInfo { get; set; }

    public Optional<List<EmailEntityStatus>> Statuses { get; set; }

    public Optional<string> SubjectPattern { get; set; }
}
