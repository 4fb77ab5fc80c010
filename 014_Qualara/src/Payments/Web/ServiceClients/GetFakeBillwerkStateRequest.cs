using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets everything that business logic is expected to obtain from Billwerk. Used for testing only and may
/// be acceptable under <see cref="QualaraWebFeatureFlags.BillwerkFakeStateEnabled"/>.
/// </summary>
/// <remarks>
/// Handled in <see cref="GetFakeBillwerkStateRequestHandler"/>
/// </remarks>
public class GetFakeBillwerkStateRequest : IRequest
{
}
