/*
 * A frame number with an optional battery serial number.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class FrameNumber
{
    public required string Framenumber { get; set; }

    public string? BatterySerialnumber { get; set; }

    /// <summary>
    /// Example: Framenumber "F1" with battery "B1" gives "F1 (Battery: B1)". Without a battery it
    /// gives just "F1".
    /// </summary>
    public override string ToString()
    {
        var result = Framenumber;
        if (BatterySerialnumber != null)
        {
            result += $" (Battery: {BatterySerialnumber})";
        }
        return result ?? "";
    }
}
