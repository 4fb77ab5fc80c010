// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Links a task type to a sales order task type setup, holding both the setup Id and the setup
/// object.
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""RelatedTaskTypeSetup Id={{{nameof(Id)}}}""")]
public class RelatedTaskTypeSetup
{
    public int Id { get; set; }

    public int TaskTypeId { get; set; }

    public SalesOrderTaskTypeSetup TaskTypeSetup { get; set; }

    public int TaskTypeSetupId { get; set; }
}
