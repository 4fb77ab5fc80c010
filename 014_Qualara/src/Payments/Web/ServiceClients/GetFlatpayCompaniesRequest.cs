using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets all FLATPAY companies. FLATPAY terminal operations must be performed for a specific company.
/// </summary>
/// <remarks>
/// Handled by <see cref="GetFlatpayCompaniesRequestHandler"/>
/// </remarks>
public class GetFlatpayCompaniesRequest : IRequest
{
}
