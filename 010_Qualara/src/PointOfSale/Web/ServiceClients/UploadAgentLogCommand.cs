/*
 * A command that uploads an agent log. It also implements IMultipartUploadCommand and carries the
 * file as a Stream, together with its name, the agent instance id and the request id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Upload;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UploadAgentLogCommand : ICommand, IMultipartUploadCommand
{
    public required string AgentInstanceId { get; set; }
    public required string FileName { get; set; }
    public required Stream FileRepresentation { get; set; }
    public required string RequestId { get; set; }
}
