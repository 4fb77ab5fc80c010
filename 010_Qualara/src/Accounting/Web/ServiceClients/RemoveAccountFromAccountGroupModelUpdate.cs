/*
 * Model update on an AccountGroup that names, by a required id, the account to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveAccountFromAccountGroupModelUpdate
    : IModelUpdateContract<AccountGroup>
{
    public required int AccountId { get; set; }
}
