/*
 * Result of deleting a customer subscription, given as a MarkAsDeletedResultCode.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteCustomerSubscriptionResult
{
    public MarkAsDeletedResultCode ResultCode { get; set; }
}
