/*
 * Upload command that carries a file name and a server file representation; it is exposed publicly
 * as IMultipartUploadCommand.
 */
using Qualara.Core.Contract.Api.Attributes;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.Core.Upload
{
    [PublicModel(GenerateAsType = "IMultipartUploadCommand")]
    public interface IServerMultipartUploadCommand
    {
        string FileName { get; set; }

        IServerFileRepresentation FileRepresentation { get; set; }
    }
}
