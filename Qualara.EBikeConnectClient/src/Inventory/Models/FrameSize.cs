namespace Qualara.EBikeConnectClient.Inventory.Models;

/// <summary>
/// Frame size letter; a numeric size on the wire is kept as its number.
/// </summary>
public enum FrameSize
{
    XS,
    S,
    M,
    L,
    XL,
    XXL
}
