/*
 * Result of deleting a gift card type, given as a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteGiftCardTypeResult
{
    public DeleteResultCode ResultCode { get; set; }
}
