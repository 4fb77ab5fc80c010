/*
 * Entity update that sets one PermissionValue for a trustee id and a permission type named by its
 * system name; all three are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class SetPermissionModelUpdate
        : IModelUpdateContract<Entity>
    {
        public required string PermissionTypeSystemName { get; set; }
        public required int TrusteeId { get; set; }
        public required PermissionValue Value { get; set; }
    }
}
