/*
 * One order line with its product, quantity and optional frame numbers. ToString builds a single
 * line of text from all fields.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Position
{
    public required string OrderLineCustomerReference { get; set; }
    public required string ProductQualifier { get; set; }
    public required string ProductIdentifier { get; set; }
    public required string ProductDescription { get; set; }
    public required decimal Quantity { get; set; }

    public List<FrameNumber>? Framenumber { get; set; }

    public override string ToString()
    {
        // A null list prints "None", but an empty list prints nothing. Two entries, F1 and F2 with
        // battery B2, print "F1, F2 (Battery: B2)".
        var frameNumbers = Framenumber != null
            ? string.Join(", ", Framenumber.Select(f => f.ToString()))
            : "None";

        return
            $"OrderLineCustomerReference: {OrderLineCustomerReference}, " +
            $"ProductQualifier: {ProductQualifier}, " +
            $"ProductIdentifier: {ProductIdentifier}, " +
            $"ProductDescription: {ProductDescription}, " +
            $"Quantity: {Quantity}, " +
            $"FrameNumbers: {frameNumbers}";
    }
}
