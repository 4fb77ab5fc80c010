/*
 * Parameterless request asking whether the gift card feature is allowed.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class IsGiftCardFeatureAllowedRequest : IRequest
{
}
