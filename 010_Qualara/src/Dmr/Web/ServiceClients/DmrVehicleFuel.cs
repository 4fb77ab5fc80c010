/*
 * One entry in DmrVehicle.Fuels, holding CO2Emission, KmPerLiter and a nullable IsPrimary flag;
 * like equipment, it carries both VehicleId and a Vehicle back-reference.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleFuel Id={Id}")]
public class DmrVehicleFuel
{
    public decimal? CO2Emission { get; set; }
    public string FuelTypeName { get; set; }
    public int? FuelTypeNumber { get; set; }
    public int Id { get; set; }
    public bool? IsPrimary { get; set; }
    public decimal? KmPerLiter { get; set; }
    public DmrVehicle Vehicle { get; set; }
    public int VehicleId { get; set; }
}
