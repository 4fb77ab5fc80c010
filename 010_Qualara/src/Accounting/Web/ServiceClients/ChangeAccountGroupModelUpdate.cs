/*
 * Update contract for an account group that can change only its system name, wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeAccountGroupModelUpdate : IModelUpdateContract<AccountGroup>
    {
        public Optional<string> SystemName { get; set; }
    }
}
