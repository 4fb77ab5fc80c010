/*
 * Immutable record holding one user's gateway login details, with optional tokens and their expiry
 * times.
 */
using Qualara.Core.Contract;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa;

/// <summary>
/// Instances whose fields all match compare equal.
/// </summary>
public sealed record SaperaLogin(
    string GatewayUrl,
    string Tenant,
    int UserId,
    string UserName,
    string? Token,
    DateTimeOffset? TokenExpiresAt,
    string? RefreshToken,
    DateTimeOffset? RefreshTokenExpiresAt,
    int OrganizationalUnitId);
