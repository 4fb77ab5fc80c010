/*
 * Carries one page of AuditLog rows for the TypeScript client; OverallEntryCount is nullable, so a
 * total across all pages may be absent.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
 
namespace Qualara.Core.Contract.Api.Audit;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class GetAuditLogPageResult : IPageResult<AuditLog>
{
    public int? OverallEntryCount { get; set; }
    public required IList<AuditLog> Entries { get; set; }
}
