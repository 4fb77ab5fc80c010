/*
 * Holds an OAuth2 error body, which can arrive in either of two shapes. ActualErrorCode prefers
 * ErrorCode and falls back to Error when ErrorCode is blank. ActualErrorDescription prefers
 * ErrorSummary over ErrorDescription. The token request shows them as "code: description".
 */
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectAccessTokenError
{
    public string? ErrorCode { get; set; }
    public string? ErrorSummary { get; set; }
    public string? ErrorLink { get; set; }
    public string? ErrorId { get; set; }
    public string? Error { get; set; }

    /// <summary>
    /// Read from the snake_case key error_description. The attribute also lets the private setter
    /// be filled during deserialization.
    /// </summary>
    [JsonProperty("error_description")]
    public string? ErrorDescription { get; private set; }
    public string? Scope { get; set; }
    public string? ActualErrorCode
    {
        get
        {
            if (string.IsNullOrWhiteSpace(ErrorCode))
            {
                return Error;
            }
            return ErrorCode;
        }
    }

    public string? ActualErrorDescription
    {
        get
        {
            if (string.IsNullOrWhiteSpace(ErrorSummary))
            {
                return ErrorDescription;
            }
            return ErrorSummary;
        }
    }
}
