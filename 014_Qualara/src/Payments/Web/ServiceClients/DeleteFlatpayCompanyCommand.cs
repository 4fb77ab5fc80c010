using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes a company in FLATPAY that is required in order to perform payments via 
/// <see cref="FlatpayTerminalClient"/>. See <see cref="GetFlatpayCompaniesRequestHandler"/> for company
/// data structure in FLATPAY.
/// </summary>
/// <remarks>
/// Handled by <see cref="DeleteFlatpayCompanyCommandHandler"/>
/// </remarks>
public class DeleteFlatpayCompanyCommand : ICommand
{
    /// <summary>
    /// <see cref="FlatpayCompany.Id"/>
    /// </summary>
    public required int FlatpayCompanyId { get; set; }
}
