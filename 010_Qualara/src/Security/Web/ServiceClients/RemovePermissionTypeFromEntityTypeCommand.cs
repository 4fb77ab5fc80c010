/*
 * Command addressing an entity type and a permission type by their system names, both required;
 * its declared result type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class RemovePermissionTypeFromEntityTypeCommand
        : ICommandWithResult<Unit>
    {
        public required string EntityTypeSystemName { get; set; }
        public required string PermissionTypeSystemName { get; set; }
    }
}
