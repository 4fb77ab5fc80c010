/*
 * Groups sale screen permissions and settings for one user and organizational unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenPreferences {
        /// <summary>
        /// The ids here and the ids inside Permissions are separate copies, and nothing keeps them
        /// equal.
        /// </summary>
        public int OrganizationalUnitId { get; set; }
        public SaleScreenPermissions Permissions { get; set; }
        public SaleScreenSettings Settings { get; set; }
        public int UserId { get; set; }
    }
}
