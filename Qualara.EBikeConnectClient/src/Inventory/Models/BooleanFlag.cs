namespace Qualara.EBikeConnectClient.Inventory.Models;

/// <summary>
/// Yes/no value sent as text ("true"/"false") rather than as a JSON boolean.
/// </summary>
public enum BooleanFlag
{
    False,
    True
}
