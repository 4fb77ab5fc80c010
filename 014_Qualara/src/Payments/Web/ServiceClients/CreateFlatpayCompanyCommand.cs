using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a company in FLATPAY that is required in order to perform payments via 
/// <see cref="FlatpayTerminalClient"/>. See <see cref="GetFlatpayCompaniesRequestHandler"/> for company
/// data structure in FLATPAY.
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateFlatpayCompanyCommandHandler"/>
/// </remarks>
public class CreateFlatpayCompanyCommand : ICommand
{
    /// <summary>
    /// Unique identifier of the company
    /// </summary>
    public required Guid CompanyGuid { get; set; }

    /// <summary>
    /// <see cref="FlatpayCompany.DisplayName"/>
    /// </summary>
    public required string DisplayName { get; set; }
}
