/*
 * Pairs a stream of file content with the name of that file.
 */
using System.IO;

namespace Qualara.EconomicClient.Http
{
    public record EconomicFileUploadModel(Stream FileContent, string FileName);
}
