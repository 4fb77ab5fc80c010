/*
 * Two server-side file representations that store their content at a location through IFileSystem:
 * one moves an existing file, the other writes the bytes it holds.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Upload;

namespace Qualara.Core.Upload
{
    [PublicModel(GenerateAsType = "FileNameFileRepresentation")]
    public class ServerFileNameFileRepresentation : FileNameFileRepresentation, IServerFileRepresentation
    {
        public void Store(IFileSystem fileSystem, string location)
        {
            // Moves rather than copies, so nothing remains at FileName afterwards; with FileSystem
            // an existing target throws.
            fileSystem.MoveFile(FileName, location);
        }
    }

    [PublicModel(GenerateAsType = "ByteArrayFileRepresentation")]
    public class ServerByteArrayFileRepresentation : ByteArrayFileRepresentation, IServerFileRepresentation
    {
        public void Store(IFileSystem fileSystem, string location)
        {
            // With FileSystem, any existing file at location is overwritten.
            fileSystem.FileWriteAllBytes(location, Bytes);
        }
    }
}
