namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// An access token with the time it stops being used.
/// </summary>
public class EBikeConnectTokenContainer
{
    private readonly EBikeConnectToken _token;
    private readonly DateTimeOffset _expiresAt;

    public EBikeConnectTokenContainer(EBikeConnectToken token, DateTimeOffset expiresAt)
    {
        _token = token;
        _expiresAt = expiresAt;
    }

    public string Token => _token.AccessToken;

    public bool IsExpired(DateTimeOffset now) => now >= _expiresAt;
}
