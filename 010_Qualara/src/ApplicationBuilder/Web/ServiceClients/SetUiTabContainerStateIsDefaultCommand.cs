using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Command to set <see cref="UiTabContainerState.IsDefault"/> for a user. 
///</summary>
public class SetUiTabContainerStateIsDefaultCommand : ICommand
{
    /// <summary>
    /// Applies to the calling user only; the organizational unit variant handles defaults for a
    /// whole unit.
    /// </summary>
    public required bool IsDefault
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
