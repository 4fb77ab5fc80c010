using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to set <see cref="UiTabContainerState.Id"/> default for an organizational unit
///</summary>
public class SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand : ICommand
{
    public required bool IsDefault
    {
        get;
        set;
    }
    public required int OrganizationalUnitId
    {
        get;
        set;
    }

    public required int UiTabContainerStateId
    {
        get;
        set;
    }
}
