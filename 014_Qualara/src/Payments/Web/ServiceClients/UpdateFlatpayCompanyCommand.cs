/*
 * Update of a Flatpay company picked by its required id, with an Optional DisplayName.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateFlatpayCompanyCommand : ICommand
{
    public Optional<string> DisplayName { get; set; }

    public required int FlatpayCompanyId { get; set; }
}
