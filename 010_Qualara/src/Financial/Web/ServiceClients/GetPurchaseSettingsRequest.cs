/*
 * Request with no members, so every instance carries no data at all.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseSettingsRequest : IRequest
{
}
