/*
 * Request that lists outgoing payment ids, with an Optional flag asking for a user-friendly file
 * name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetOutgoingPaymentsFileContentRequest : IRequest
{
    public required IReadOnlyList<int> OutgoingPaymentIds { get; set; }
    public Optional<bool> UserFriendlyFileName { get; set; }
}
