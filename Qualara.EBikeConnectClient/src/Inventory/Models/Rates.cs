/*
 * Rate information returned with an availability reply. All values are optional and kept as
 * strings, apart from Limited.
 */
namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Rates
{
    public string? ApiFunction { get; set; }
    public BooleanFlag? Limited { get; set; }
    public string? Limit { get; set; }
    public string? Lifetime { get; set; }
    public string? Rate { get; set; }
    public string? CallsLeft { get; set; }
    public string? InvalidateAt { get; set; }
}
