/*
 * Command without a result identifying the account to delete by its entity id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountCommand : ICommand
{
    public required int EntityId { get; set; }
}
