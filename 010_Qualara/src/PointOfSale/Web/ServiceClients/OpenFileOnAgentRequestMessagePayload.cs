/*
 * Push message payload that names a file and a folder.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OpenFileOnAgentRequestMessagePayload : IPushMessagePayload
{
    public string FileName { get; set; }

    public string FolderName { get; set; }
}
