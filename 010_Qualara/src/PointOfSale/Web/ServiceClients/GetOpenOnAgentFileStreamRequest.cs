using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Returns a file stream of a file that can be opened on the agent.
/// </summary>
public class GetOpenOnAgentFileStreamRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// The file name (i.e. document name).
    /// </summary>
    public required string FileName { get; set; }
    /// <summary>
    /// The folder in local Content folder.
    /// </summary>
    public required string FolderName { get; set; }
}
