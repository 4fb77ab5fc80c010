/*
 * Actor update that sets which organizational unit the actor represents.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class ChangeRepresentativeOfModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Must be assigned, though null is allowed.
        /// </summary>
        public required int? RepresentativeOfOrganizationalUnitId { get; set; }
    }
}
