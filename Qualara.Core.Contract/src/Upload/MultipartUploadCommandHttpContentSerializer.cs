/*
 * Turns an upload command into multipart form data. Each public instance property except the file
 * name and the file stream becomes a text part. The file name and the stream are then added as the
 * last two parts, with the stream part carrying the file name.
 */
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.WebClient.ContentSerializers;

namespace Qualara.Core.Contract.Upload;

public class MultipartUploadCommandHttpContentSerializer : IHttpContentSerializer
{
    public HttpContent Serialize(IRequest requestOrCommand)
    {
        // The cast throws InvalidCastException if the request doesn't implement
        // IMultipartUploadCommand.
        var @this = (IMultipartUploadCommand)requestOrCommand;
        
        var httpContent = new MultipartFormDataContent();

        var items = requestOrCommand
            .GetType()
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(it => it.Name != nameof(IMultipartUploadCommand.FileName) &&
                         it.Name != nameof(IMultipartUploadCommand.FileRepresentation)).ToReadOnlyList();

        foreach (var property in items)
        {
            // Values are sent as their ToString text, and null values are skipped, so those fields
            // are left out of the form.
            var value = property.GetValue(requestOrCommand)?.ToString();
            if (value != null)
                httpContent.Add(new StringContent(value), WrapByQuotes(property.Name));   
        }

        httpContent.Add(new StringContent(@this.FileName), WrapByQuotes(nameof(IMultipartUploadCommand.FileName)));
        httpContent.Add(new StreamContent(@this.FileRepresentation), WrapByQuotes(nameof(IMultipartUploadCommand.FileRepresentation)), @this.FileName);
        return httpContent;
    }

    /// <summary>
    /// Turns a part name into the same name inside double quotes, e.g. FileName becomes "FileName".
    /// </summary>
    private static string WrapByQuotes(string value) => $"\"{value}\"";
}
