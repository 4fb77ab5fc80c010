/*
 * Audit-log paging request with a required Count, Offset and HostEntityId. It adds an Optional At
 * filter over nullable DateTimeOffset and a nullable IncludeOverallEntryCount flag.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixTemplateAuditLogsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public Optional<Range<DateTimeOffset?>> At { get; set; }
    public required int Count { get; set; }
    public required int HostEntityId { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
}
