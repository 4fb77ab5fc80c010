/*
 * One API error entry. GetDisplayValue prints the status code by enum name, so Location "body",
 * Code 400 and Id "E1" give "body BadRequest-E1: Name, Message".
 */
using System.Net;

namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectError
{
    public required string Level { get; set; }
    public required string Name { get; set; }
    public HttpStatusCode Code { get; set; }
    public required string Id { get; set; }
    public required string Message { get; set; }
    public required string Location { get; set; }

    public string GetDisplayValue() => $"{Location} {Code}-{Id}: {Name}, {Message}";
}
