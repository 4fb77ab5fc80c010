/*
 * Emission figures of one vehicle: CO, HC plus NOx, NOx, particles, smoke density with its rpm,
 * and a particle filter flag, all nullable.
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

    /// <summary>
    /// Nullable back reference to the owning DmrVehicle.
    /// </summary>
    public DmrVehicle? Vehicle { get; set; }
}
