/*
 * Command for a new account group with a required system name and an Optional organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountGroupCommand : ICommand
    {
        /// <summary>
        /// Required and given no constructor default, unlike the ModelUpdates lists on the other
        /// create commands, so the caller must supply the list.
        /// </summary>
        public required IList<IModelUpdateContract<AccountGroup>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required string SystemName { get; set; }
    }
}
