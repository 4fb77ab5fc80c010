/*
 * Model update on an AccountGroup that names, by a required Id, the resource to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveAccountGroupResourceModelUpdate
    : IModelUpdateContract<AccountGroup>
{
    public required int Id { get; set; }
}
