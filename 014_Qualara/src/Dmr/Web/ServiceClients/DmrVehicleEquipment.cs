/*
 * One equipment entry of a vehicle: type name and number, count, three visibility flags, and a
 * link to the vehicle by id and by reference.
 */
using System.Diagnostics;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrVehicleEquipment Id={Id}")]
public class DmrVehicleEquipment
{
    public int Count { get; set; }

    public int Id { get; set; }

    public string TypeName { get; set; }

    public int TypeNumber { get; set; }

    public DmrVehicle Vehicle { get; set; }

    public int VehicleId { get; set; }

    public bool VisibleAtInspection { get; set; }

    public bool VisibleAtQuery { get; set; }

    public bool VisibleAtStandardCreation { get; set; }
}
