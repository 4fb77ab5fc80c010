/*
 * One permit of a vehicle: type name and number, an optional comment and start date, linked by
 * VehicleId and reference.
 */
using System;
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehiclePermit Id={Id}")]
public class DmrVehiclePermit
{
    public string? Comment { get; set; }

    public int Id { get; set; }

    public string TypeName { get; set; }

    public int TypeNumber { get; set; }

    public DateTimeOffset? ValidFrom { get; set; }

    public DmrVehicle Vehicle { get; set; }

    public int VehicleId { get; set; }
}
