/*
 * Command that deletes one incoming payment option by entity id within a given organizational
 * unit, declaring no result.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteIncomingPaymentOptionCommand : ICommand
{
    public required int EntityId { get; set; }

    public required int OrganizationalUnitId { get; set; }
}
