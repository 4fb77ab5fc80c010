using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintMediaItemMessagePayload : IPushMessagePayload
{
    /// <summary>
    /// Both ids are plain ints, so they are always present; zero is the default.
    /// </summary>
    public int AgentProfileId { get; set; } // cannot be optional
    
    public int MediaItemId { get; set; } // cannot be optional
}
