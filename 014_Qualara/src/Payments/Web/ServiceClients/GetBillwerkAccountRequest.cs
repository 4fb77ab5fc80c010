using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Get validation info about connected Billwerk account
/// </summary>
/// <remarks>
/// Handled in <see cref="GetBillwerkAccountRequestHandler"/>
/// </remarks>
public class GetBillwerkAccountRequest : IRequest
{
}
