/*
 * Command that sends a file stream and file name to an agent profile; it is also marked as a
 * multipart upload command.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Upload;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OpenFileOnAgentCommand : ICommand, IMultipartUploadCommand
{
    public required int AgentProfileId { get; set; }

    public required string FileName { get; set; }

    public required Stream FileRepresentation { get; set; }
}
