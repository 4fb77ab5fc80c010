/*
 * Carries the engine data of a vehicle, with Vehicle pointing back to that vehicle. Nearly every
 * measurement is nullable, so an unset value reads as null rather than zero. Id is a plain int.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients
{
    [DebuggerDisplay("DmrVehicleMotor Id={Id}")]
    public class DmrVehicleMotor
    {
        #region Properties

        public int? CylinderCount { get; set; }

        public decimal? Displacement { get; set; }

        public decimal? DrivingNoise { get; set; }

        public string EngineCode { get; set; }

        public int Id { get; set; }
        
        public bool? InnovativeTech { get; set; }

        public decimal? MaxPower { get; set; }

        public int? Mileage { get; set; }

        public bool? MileageDocumented { get; set; }

        public decimal? StationaryNoise { get; set; }

        public int? StationaryNoiseRpm { get; set; }

        public DmrVehicle Vehicle { get; set; }

        #endregion
    }
}
