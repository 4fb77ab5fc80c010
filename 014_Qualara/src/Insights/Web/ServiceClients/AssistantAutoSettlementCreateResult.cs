/*
 * Create result of an assistant auto-settlement; it carries only its Kind.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantAutoSettlementCreateResult : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }
}
