/*
 * One fuel of a vehicle: type name and number, CO2 emission, km per liter and a primary flag,
 * linked by VehicleId and reference.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleFuel Id={Id}")]
public class DmrVehicleFuel
{
    public decimal? CO2Emission { get; set; }

    public string? FuelTypeName { get; set; }

    public int? FuelTypeNumber { get; set; }

    public int Id { get; set; }

    /// <summary>
    /// Nullable, so an unknown primary state differs from false.
    /// </summary>
    public bool? IsPrimary { get; set; }

    public decimal? KmPerLiter { get; set; }

    public DmrVehicle Vehicle { get; set; }

    public int VehicleId { get; set; }
}
