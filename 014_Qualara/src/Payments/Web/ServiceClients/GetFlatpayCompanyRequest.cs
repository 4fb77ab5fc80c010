using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Gets a company by Id
/// </summary>
/// <remarks>
/// Handled by <see cref="GetFlatpayCompaniesRequestHandler"/>
/// </remarks>
public class GetFlatpayCompanyRequest : IRequest
{
    /// <summary>
    /// <see cref="FlatpayCompany.Id"/>
    /// </summary>
    public required int FlatpayCompanyId { get; set; }
}
