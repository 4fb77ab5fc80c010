/*
 * Binds a store id to an organizational unit. Both ids are required, and the result is Unit, which
 * carries no data.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SetMobilePayStoreOrganizationalUnitCommand : ICommandWithResult<Unit> {
        public required int OrganizationalUnitId { get; set; }
        public required int StoreId { get; set; }
    }
}
