/*
 * Wraps an API JSON reply: the payload in Response, the outcome in Status, and failure details in
 * Errors or Error.
 */
namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectHttpResponseModel<T>
{
    public IList<EBikeConnectError>? Errors { get; set; }

    public EBikeConnectResponseStatus? Status { get; set; }

    public T? Response { get; set; }
    public string? Error { get; set; }
    /// <summary>
    /// A missing Status counts as a failure.
    /// </summary>
    public bool IsSuccess() => Status?.Success ?? false;

    /// <summary>
    /// Prefers the Errors entries joined with ", ". Falls back to Error, then to "Unknown error".
    /// </summary>
    public string GetErrorMessage()
    {
        if (Errors is not null && Errors.Any())
        {
            return string.Join(", ", Errors.Select(it => it.GetDisplayValue()));
        }
        return Error ?? "Unknown error";
    }
}
