/*
 * Product details that apply only to bikes: model, two colours as code-and-name pairs, frame,
 * gears and brake system. FrameSize and RecommendedRetailPriceSum are optional. The price is
 * nullable, so a missing value stays distinct from zero.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class BikeSpecific
{
    public required string ModelName { get; set; }
    public bool BatteryRequired { get; set; }
    public required string ColorOneCode { get; set; }
    public required string ColorOneName { get; set; }
    public required string ColorTwoCode { get; set; }
    public required string ColorTwoName { get; set; }
    public required string FrameType { get; set; }
    public FrameSize? FrameSize { get; set; }
    public required string Gears { get; set; }
    public required string BrakeSystemCode { get; set; }
    public decimal? RecommendedRetailPriceSum { get; set; }
}
