/*
 * Requests one page of audit logs for a host entity. Count, Offset and HostEntityId are required,
 * so omitting them fails to compile. At is an optional time range. IncludeOverallEntryCount may be
 * null, true or false.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountAuditLogsPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
{
    public Optional<Range<DateTimeOffset?>> At { get; set; }
    public required int Count { get; set; }
    public required int HostEntityId { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
}
