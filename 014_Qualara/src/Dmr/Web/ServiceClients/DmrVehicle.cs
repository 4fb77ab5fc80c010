/*
 * A vehicle record from Dmr data, with registration and identity fields, make and model codes,
 * weights, dimensions, seats and status dates, plus child objects for motor, emissions profile and
 * latest inspection, and lists of equipment, fuels and permits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicle Id={Id}")]
public class DmrVehicle
{
    public int? AxleCount { get; set; }

    public int? AxleDistance { get; set; }

    public string? ContentHash { get; set; }

    public string? CreatedFrom { get; set; }

    public string? DmrIdent { get; set; }

    /// <summary>
    /// Id of the related Dmr import requisition; nullable, so a vehicle may have none.
    /// </summary>
    public int? DmrImportRequisitionId { get; set; }

    public int? DoorCount { get; set; }

    public int? DrivingAxles { get; set; }

    public DmrVehicleEmissionsProfile? EmissionsProfile { get; set; }

    /// <summary>
    /// Equipment, Fuels and Permits are lists that the constructor creates, so they are empty
    /// rather than null on a new instance.
    /// </summary>
    public IList<DmrVehicleEquipment> Equipment { get; set; }

    public DateTimeOffset? FirstRegistrationDate { get; set; }

    public IList<DmrVehicleFuel> Fuels { get; set; }

    public int Id { get; set; }

    public DateTimeOffset? ImportedAt { get; set; }

    public bool? Is30PctVan { get; set; }

    public int? LargestAxlePressure { get; set; }

    /// <summary>
    /// A single inspection object, not a list, unlike the equipment, fuel and permit collections.
    /// </summary>
    public DmrVehicleInspection? LatestInspection { get; set; }

    /// <summary>
    /// Codes come in name and number pairs for make, model, norm, type, usage, variant and vehicle
    /// kind; the number is a string for make, model, type and variant but an int? for norm, usage
    /// and kind.
    /// </summary>
    public string? MakeName { get; set; }

    public string? MakeNumber { get; set; }

    public int? MaxSpeed { get; set; }

    public string? ModelName { get; set; }

    public string? ModelNumber { get; set; }

    public int? ModelYear { get; set; }

    public DmrVehicleMotor? Motor { get; set; }

    public bool? NCAPTest { get; set; }

    public string? NormName { get; set; }

    public int? NormNumber { get; set; }

    public string? OtherEquipmentNote { get; set; }

    public IList<DmrVehiclePermit> Permits { get; set; }

    public int? ReadyWeightMin { get; set; }

    public string? RegistrationNumber { get; set; }

    public string? RegistrationStatus { get; set; }

    public DateTimeOffset? RegistrationStatusDate { get; set; }

    public int? SeatsMax { get; set; }

    public int? SeatsMin { get; set; }

    public string? Status { get; set; }

    public DateTimeOffset? StatusDate { get; set; }

    public bool? SuitableForTaxi { get; set; }

    public int? TechnicalTotalWeight { get; set; }

    public int? TotalWeight { get; set; }

    /// <summary>
    /// TowingCapable is a plain bool, unlike the other nullable flags, so an unset value reads as
    /// false, not unknown.
    /// </summary>
    public bool TowingCapable { get; set; }

    public int? TowingWeightWithBrakes { get; set; }

    public int? TowingWeightWithoutBrakes { get; set; }

    public int? TrackWidthFront { get; set; }

    public int? TrackWidthRear { get; set; }

    public bool? TrafficDamage { get; set; }

    public int? TrainWeight { get; set; }

    public string? TypeApprovalCategory { get; set; }

    public string? TypeApprovalNumber { get; set; }

    public string? TypeName { get; set; }

    public string? TypeNumber { get; set; }

    public string? UsageName { get; set; }

    public int? UsageNumber { get; set; }

    public string? VariantName { get; set; }

    public string? VariantNumber { get; set; }

    public string? VehicleCondition { get; set; }

    public string? VehicleKindName { get; set; }

    public int? VehicleKindNumber { get; set; }

    public string? Vin { get; set; }

    public string? VinPlacement { get; set; }

    public string? WheelTireInfo { get; set; }

    /// <summary>
    /// Creates the three collections so callers can add entries without null checks.
    /// </summary>
    public DmrVehicle()
    {
        Equipment = new List<DmrVehicleEquipment>();
        Fuels = new List<DmrVehicleFuel>();
        Permits = new List<DmrVehiclePermit>();
    }
}
