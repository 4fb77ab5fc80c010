/*
 * Carries one permit of a vehicle, identified by type number and name. It has an optional start
 * date and holds both the Vehicle reference and its VehicleId.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients
{
    [DebuggerDisplay("DmrVehiclePermit Id={Id}")]
    public class DmrVehiclePermit
    {
        #region Properties

        public string Comment { get; set; }

        public int Id { get; set; }

        public string TypeName { get; set; }

        public int TypeNumber { get; set; }

        public DateTimeOffset? ValidFrom { get; set; }

        public DmrVehicle Vehicle { get; set; }

        public int VehicleId { get; set; }

        #endregion
    }
}
