/*
 * Command that deletes one outgoing payment option by entity id within a given organizational
 * unit, declaring no result.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteOutgoingPaymentOptionCommand : ICommand
{
    public required int EntityId { get; set; }

    public required int OrganizationalUnitId { get; set; }
}
