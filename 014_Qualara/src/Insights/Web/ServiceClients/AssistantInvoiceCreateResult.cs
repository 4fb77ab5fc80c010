/*
 * Create result for an assistant invoice: the invoice id and the Kind.
 */
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantInvoiceCreateResult : IAssistantCreateResult
{
    public int InvoiceId { get; set; }

    public AssistantCreateResultKind Kind { get; set; }
}
