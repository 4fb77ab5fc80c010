/*
 * Emissions data for one vehicle: the readings and the particle filter flag are nullable, and
 * Vehicle links back to the owning DmrVehicle, which points here through EmissionsProfile.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleEmissionsProfile Id={Id}")]
public class DmrVehicleEmissionsProfile
{
    public decimal? EmissionCO { get; set; }
    public decimal? EmissionHCPlusNOX { get; set; }
    public decimal? EmissionNOX { get; set; }
    public int Id { get; set; }
    public bool? ParticleFilter { get; set; }
    public decimal? Particles { get; set; }
    public decimal? SmokeDensity { get; set; }
    public int? SmokeDensityRpm { get; set; }
    public DmrVehicle Vehicle { get; set; }
}
