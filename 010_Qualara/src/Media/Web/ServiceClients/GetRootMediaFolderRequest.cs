using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get root media folder which is parent of all media item folders.
/// </summary>
public class GetRootMediaFolderRequest : IRequest
{
}
