/*
 * One entry in DmrVehicle.Equipment, with a count, type name and number, and three visibility
 * flags; VehicleId and the Vehicle back-reference both point to the owner, and nothing here keeps
 * them in step.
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
