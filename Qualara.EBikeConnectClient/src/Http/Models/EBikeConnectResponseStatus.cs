namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// Status part of the reply envelope.
/// </summary>
public class EBikeConnectResponseStatus
{
    public bool Success { get; set; }
}
