/*
 * Request to send a signature invitation for a sales order. SalesOrderId and SendToCustomer are
 * required; the overrides and ReportId are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class CreateSignatureInvitationCommand : ICommand
{
    public Optional<string> EmailOverride { get; set; }

    public Optional<string> PhoneOverride { get; set; }

    public Optional<int> ReportId { get; set; }

    public required int SalesOrderId { get; set; }

    public required bool SendToCustomer { get; set; }
}
