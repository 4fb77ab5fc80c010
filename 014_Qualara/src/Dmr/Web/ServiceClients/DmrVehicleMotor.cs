/*
 * Engine data of a vehicle: cylinders, displacement, max power, engine code, mileage with a
 * documented flag, and driving and stationary noise with the stationary rpm.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleMotor Id={Id}")]
public class DmrVehicleMotor
{
    public int? CylinderCount { get; set; }

    public decimal? Displacement { get; set; }

    public decimal? DrivingNoise { get; set; }

    public string? EngineCode { get; set; }

    public int Id { get; set; }

    public bool? InnovativeTech { get; set; }

    public decimal? MaxPower { get; set; }

    public int? Mileage { get; set; }

    public bool? MileageDocumented { get; set; }

    public decimal? StationaryNoise { get; set; }

    public int? StationaryNoiseRpm { get; set; }

    /// <summary>
    /// Only this reference links the motor back to its vehicle; there is no VehicleId.
    /// </summary>
    public DmrVehicle Vehicle { get; set; }
}
