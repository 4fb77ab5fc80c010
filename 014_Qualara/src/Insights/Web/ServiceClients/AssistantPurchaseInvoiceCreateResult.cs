/*
 * Create result for an assistant purchase invoice: its id and the Kind.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Text.Json.Serialization;

namespace Qualara.Insights.Web.ServiceClients;

public class AssistantPurchaseInvoiceCreateResult : IAssistantCreateResult
{
    public AssistantCreateResultKind Kind { get; set; }

    public int PurchaseInvoiceId { get; set; }
}
