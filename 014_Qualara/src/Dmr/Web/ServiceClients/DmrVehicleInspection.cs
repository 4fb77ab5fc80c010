/*
 * One vehicle inspection: date, type, mileage, result, and status with its date, plus a reference
 * to the vehicle.
 */
using System;
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleInspection Id={Id}")]
public class DmrVehicleInspection
{
    public int Id { get; set; }

    public DateTimeOffset? InspectionDate { get; set; }

    public string? InspectionType { get; set; }

    public int? Mileage { get; set; }

    public string? Result { get; set; }

    public string? Status { get; set; }

    public DateTimeOffset? StatusDate { get; set; }

    /// <summary>
    /// Unlike equipment, fuels and permits, it has no VehicleId; only this reference links it back.
    /// </summary>
    public DmrVehicle Vehicle { get; set; }
}
