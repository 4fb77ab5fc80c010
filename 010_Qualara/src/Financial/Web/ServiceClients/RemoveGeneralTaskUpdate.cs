// Generated
#nullable disable


namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the general task named by TaskId.
/// </summary>
public class RemoveGeneralTaskUpdate : IGeneralTaskUpdate
{
    public int TaskId { get; set; }
}
