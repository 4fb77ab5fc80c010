using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Request to get the media item url og file representation.</summary>
public class GetMediaItemByNameRequest : IRequest
{
  /// <summary> The original file name of the media item.</summary>
  public required string FileName
  {
    // Matches the original uploaded file name.
    get;
    set;
  }
}
