/*
 * Maps a path prefix seen at the gateway to the prefix the target service expects, tagged with a
 * kind. The static factories build each kind from a service name. API paths pass through
 * unchanged, app and other paths drop the service segment, and redirects move app paths to another
 * service. Only App sets the authorization fields; the other factories leave RequiresAuthorization
 * false and RedirectPathIfUnauthorized unset.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.System;

[DebuggerDisplay("{" + nameof(PathKind) + "} {" + nameof(GatewayPath) + "} ==> {" + nameof(ServicePath) + "}")]
public class PathMap : IDomainEntity
{
    /// <summary>
    /// Marks the private parameterless constructor as the one Newtonsoft.Json uses when it reads a
    /// PathMap.
    /// </summary>
    [JsonConstructor]
    private PathMap()
    {
    }

    public PathMap(PathKind pathKind, string gatewayPath, string servicePath)
    {
        PathKind = pathKind;
        GatewayPath = gatewayPath;
        ServicePath = servicePath;
    }

    public int Id { get; set; }

    public PathKind PathKind { get; private set; }

    public string GatewayPath { get; private set; }

    public string ServicePath { get; private set; }

    public bool RequiresAuthorization { get; private set; }

    public string RedirectPathIfUnauthorized { get; private set; }

    private static string FormatAppUrl(string serviceName) => $"/{serviceName}/app/";

    /// <summary>
    /// Gateway and service paths are the same: service orders maps /api/orders/ to /api/orders/.
    /// </summary>
    public static PathMap Api(string serviceName)
    {
        var path = $"/api/{serviceName}/";

        return new PathMap(PathKind.Api, path, path);
    }

    /// <summary>
    /// For service orders, gateway /orders/app/ maps to service /app/; authorization is required
    /// only when a non-blank redirect path is given, so the default empty string leaves it off.
    /// </summary>
    public static PathMap App(string serviceName, string redirectPathIfUnauthorized = "") =>
        new(PathKind.App, FormatAppUrl(serviceName), "/app/")
        {
            RequiresAuthorization = !string.IsNullOrWhiteSpace(redirectPathIfUnauthorized),
            RedirectPathIfUnauthorized = redirectPathIfUnauthorized
        };

    /// <summary>
    /// Puts the service name before the prefix on the gateway side and drops it on the service
    /// side: prefix files with service orders gives /orders/files/ mapped to /files/.
    /// </summary>
    public static PathMap Other(string prefix, string serviceName) =>
        new(PathKind.Other, $"/{serviceName}/{prefix}/", $"/{prefix}/");

    public static PathMap RedirectApp(string serviceName, string remainingPath, string serviceToRedirectTo)
    {
        // Adds a trailing slash so that both paths end with one: remaining path a/b becomes a/b/,
        // so services x and y give /x/app/a/b/ mapped to /y/app/a/b/.
        if (!remainingPath.EndsWith("/"))
        {
            remainingPath += "/";
        }

        return new PathMap(PathKind.Redirect, $"/{serviceName}/app/{remainingPath}", $"/{serviceToRedirectTo}/app/{remainingPath}");
    }
}
