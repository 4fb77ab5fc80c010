/*
 * Models an HTTP call outcome as Success, which carries nothing, or Failed, which keeps the raw
 * error text, optional parsed details, inner errors and status code.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Qualara.EconomicClient.Http;

public abstract record EconomicHttpResult
{
    public record Success : EconomicHttpResult;

    public record Failed(
        string SerializedErrorMessage,
        EconomicErrorInfo? ErrorInfo,
        string? SerializedInnerErrors,
        HttpStatusCode StatusCode) : EconomicHttpResult
    {
        public string GetDisplayText()
        {
            // Without parsed info the raw text is returned as is; otherwise inner errors are added
            // only when not blank, one part per line.
            if (ErrorInfo == null)
            {
                return SerializedErrorMessage;
            }

            List<string> parts = new(3) { ErrorInfo.GetDisplayText() };

            if (!string.IsNullOrWhiteSpace(SerializedInnerErrors))
            {
                parts.Add($"Inner Errors:{SerializedInnerErrors}");
            }

            return string.Join(Environment.NewLine, parts);
        }
    }
}
