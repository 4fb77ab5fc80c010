/*
 * Model update on an Entity that names one permission type by system name and one trustee id. Both
 * are required, whereas ClearPermissionsModelUpdate takes only the trustee id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class ClearPermissionModelUpdate :
        IModelUpdateContract<Entity>
    {
        public required string PermissionTypeSystemName
        {
            get;
            set;
        }

        public required int TrusteeId
        {
            get;
            set;
        }
    }
}
