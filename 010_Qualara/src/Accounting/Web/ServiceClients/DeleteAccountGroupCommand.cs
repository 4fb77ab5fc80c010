/*
 * Command without a result naming the account group to delete by id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountGroupCommand : ICommand
{
    public required int AccountGroupId { get; set; }
}
