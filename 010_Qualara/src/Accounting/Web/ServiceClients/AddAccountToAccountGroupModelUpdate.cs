/*
 * Update for an AccountGroup that carries the required id of the account to add.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddAccountToAccountGroupModelUpdate : IModelUpdateContract<AccountGroup>, IModelUpdate {
    public required int AccountId { get; set; }
}
