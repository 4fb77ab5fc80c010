namespace Qualara.PointOfSale.OfflinePos.App.SelfService;

/// <summary>
/// Det køberen ser på sin telefon, i det trin de er i.
/// </summary>
public sealed record SelfServiceView(string Step, string FirstName, string? Phone = null, bool HasClub = false, string? QrSvg = null)
{
    /// <summary>
    /// Url is separate from the positional fields, so it can be left out when there is no link to
    /// show.
    /// </summary>
    public string? Url { get; init; }
}

/// <summary>
/// Hvad køberen selv har udfyldt — og det eneste der forlader qr-siden mod kassen.
/// </summary>
public sealed record SelfServiceSignUp(string Name, string Phone, string Email, bool JoinsClub, bool IsConsentReceived);
