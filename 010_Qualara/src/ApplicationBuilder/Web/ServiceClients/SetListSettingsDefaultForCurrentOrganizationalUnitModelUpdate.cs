using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


///<summary>
/// Model update that sets whether <see cref=" ListSettings"/> are the default for the current organizational unit.
///</summary>
public class SetListSettingsDefaultForCurrentOrganizationalUnitModelUpdate : IModelUpdateContract<ListSettings>
{
    /// <summary>
    /// When true, the list settings become the default for the organizational unit of the current
    /// caller; no unit id is carried, so the unit comes from the request context.
    /// </summary>
    public required bool IsDefault
    {
        get;
        set;
    }
}
