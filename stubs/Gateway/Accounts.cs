// Stand-in for the Qualara server's security module (not in this repo): login, login with a refresh token, login to
// an organizational unit, logout, the current user and the users selling on its behalf, for the users kept under
// "security/user" (the data file's, or those created through the user service) with their "password"; permission
// checks allow a member of the Administrators group (a "security/membership") everything, another user the
// permissions its "permissions" name.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public sealed class Accounts(Store store, string tenant, TimeSpan tokenLifetime)
{
    // LoginResultCode.Success/InvalidCredentials and RefreshTokenLoginResultCode.RefreshTokenNotFound, as integers.
    private const int Success = 1, InvalidCredentials = 2, RefreshTokenNotFound = 3;
    private const int AuthenticationRequired = 3; // ErrorCode

    private readonly Dictionary<string, Session> _tokens = new(), _refreshTokens = new();

    private sealed record Session(JsonObject User, int OrganizationalUnitId, string TokenId = "");

    public static bool Answers(string service, string operation) =>
        service == "authentication" && operation is "login" or "loginWithRefreshToken" or "loginToOrganizationalUnit" or "logout"
        || service == "user" && operation is "getCurrentUser" or "getUserOnBehalfReferenceInfos"
        || service == "permission" && operation == "areAllowed";

    public JsonNode? Answer(string operation, JsonObject sent, string? authorization) => operation switch
    {
        "login" => Login(sent),
        "loginWithRefreshToken" => _refreshTokens.TryGetValue(Text(sent, "refreshToken") ?? "", out var session)
            ? Issue(session, Shapes.Unwrap(sent["issueRefreshToken"]) is JsonValue v && v.TryGetValue<bool>(out var issue) && issue)
            : new JsonObject { ["resultCode"] = RefreshTokenNotFound },
        "loginToOrganizationalUnit" => Issue(SessionOf(authorization) with { OrganizationalUnitId = Number(sent, "organizationalUnitId") }, true),
        "logout" => Logout(authorization),
        "areAllowed" => AreAllowed(sent, store.Find("security/user", Number(sent, "trusteeId")) ?? SessionOf(authorization).User),
        "getUserOnBehalfReferenceInfos" => OnBehalfOf(Number(sent, "ownerUserId")),
        _ => CurrentUser(SessionOf(authorization)),
    };

    /// <summary>One result per entity asked about, allowing or denying each permission asked for the trustee (the user
    /// named, else the one signed in), in the order sent.</summary>
    private JsonArray AreAllowed(JsonObject sent, JsonObject trustee)
    {
        var all = store.All("security/membership").Any(m => Shapes.Number(m["trusteeId"]) == Store.IdOf(trustee) && (string?)m["groupName"] == "Administrators");
        var allowed = new JsonArray((Shapes.Unwrap(sent["permissionTypeSystemNames"]) as JsonArray ?? []).Select(name => (JsonNode?)(all
            || (trustee["permissions"] as JsonArray ?? []).Any(p => (string?)p == (string?)name) ? 1 : 2)).ToArray()); // PermissionValue.Allow, Deny
        return new JsonArray((Shapes.Unwrap(sent["entitiesWithUnits"]) as JsonArray ?? []).OfType<JsonObject>().Select(it => (JsonNode?)new JsonObject
        {
            ["organizationalUnitId"] = it["organizationalUnitId"]?.DeepClone(),
            ["entityReference"] = it["entityReference"]?.DeepClone(),
            ["permissionValues"] = allowed.DeepClone(),
            ["childrenResults"] = new JsonArray(),
        }).ToArray());
    }

    /// <summary>The users who sell on behalf of the owner: those kept that name it among their "onBehalfOfUserIds", with
    /// their PIN ("securityCode") and whether they are enabled (not "isDisabled").</summary>
    private JsonArray OnBehalfOf(int owner) =>
        new(store.All("security/user").Where(u => (u["onBehalfOfUserIds"] as JsonArray ?? []).Any(id => Shapes.Number(id) == owner)).Select(u => (JsonNode?)new JsonObject
        {
            ["userOnBehalfId"] = Store.IdOf(u), ["userName"] = Text(u, "displayName"), ["securityCode"] = Text(u, "securityCode"),
            ["isUserEnabled"] = Shapes.Unwrap(u["isDisabled"]) is not JsonValue disabled || !disabled.GetValue<bool>(),
        }).ToArray());

    private JsonNode? Logout(string? authorization)
    {
        _tokens.Remove(TokenOf(authorization));
        return null;
    }

    private JsonObject Login(JsonObject sent)
    {
        var name = Text(sent, "userNameOrEMail")?.Trim();
        var password = Text(sent, "password");
        var user = store.All("security/user").FirstOrDefault(u =>
            (string.Equals(Text(u, "name"), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Text(u, "eMail"), name, StringComparison.OrdinalIgnoreCase))
            && password is not null && Text(u, "password") == password);
        var tenantOk = tenant.Length == 0 || string.Equals(Text(sent, "tenantDomainName")?.Trim(), tenant, StringComparison.OrdinalIgnoreCase);
        return user is null || !tenantOk
            ? new JsonObject { ["resultCode"] = InvalidCredentials, ["loginAttemptDelayInSeconds"] = 0 }
            : Issue(new Session(user, Number(user, "organizationalUnitId")), true);
    }

    /// <summary>A LoginResult (or RefreshTokenLoginResult) with a new token, and a new refresh token when asked.</summary>
    private JsonObject Issue(Session session, bool refreshToken)
    {
        var token = Guid.NewGuid().ToString("N");
        var tokenId = Guid.NewGuid().ToString();
        _tokens[token] = session with { TokenId = tokenId };
        var result = new JsonObject
        {
            ["resultCode"] = Success, ["token"] = token, ["tokenId"] = tokenId, ["expiresIn"] = DateTimeOffset.Now + tokenLifetime,
            ["userInfo"] = new JsonObject { ["id"] = Store.IdOf(session.User), ["displayName"] = Text(session.User, "displayName"), ["tenantName"] = tenant },
        };
        if (refreshToken)
        {
            var refresh = Guid.NewGuid().ToString("N");
            _refreshTokens[refresh] = session;
            result["refreshTokenInfo"] = new JsonObject { ["tokenId"] = Guid.NewGuid().ToString(), ["token"] = refresh, ["expiresIn"] = DateTimeOffset.Now.AddDays(30) };
        }
        return result;
    }

    /// <summary>A GetCurrentUserResult.</summary>
    private JsonObject CurrentUser(Session session)
    {
        var user = (JsonObject)session.User.DeepClone();
        user.Remove("password");
        return new JsonObject
        {
            ["organizationalUnitId"] = session.OrganizationalUnitId, ["tenantName"] = tenant, ["tokenId"] = session.TokenId, ["user"] = user,
        };
    }

    /// <summary>The id of the user signed in with the token, else null.</summary>
    public int? UserOf(string? authorization) => _tokens.GetValueOrDefault(TokenOf(authorization))?.User is { } user ? Store.IdOf(user) : null;

    private Session SessionOf(string? authorization) =>
        _tokens.GetValueOrDefault(TokenOf(authorization)) ?? throw new RefusedException(AuthenticationRequired, "Token is revoked or invalid");

    /// <summary>The raw token; a "Bearer " before it is allowed.</summary>
    private static string TokenOf(string? authorization) =>
        authorization?.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) == true ? authorization[7..].Trim() : authorization?.Trim() ?? "";

    private static string? Text(JsonObject o, string name) =>
        Shapes.Unwrap(Shapes.Get(o, name)) is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;

    private static int Number(JsonObject o, string name) =>
        Shapes.Unwrap(Shapes.Get(o, name)) is JsonValue v && v.TryGetValue<int>(out var n) ? n : 0;
}

/// <summary>A refusal, answered as the envelope's error with <paramref name="code"/> (ErrorCode).</summary>
public sealed class RefusedException(int code, string message) : Exception(message)
{
    public int Code { get; } = code;
}
