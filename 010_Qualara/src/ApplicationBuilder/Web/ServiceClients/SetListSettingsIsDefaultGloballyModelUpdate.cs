using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


///<summary>
/// Model update that sets whether <see cref=" ListSettings"/> are the global default.
///</summary>
public class SetListSettingsIsDefaultGloballyModelUpdate : IModelUpdateContract<ListSettings>
{
    /// <summary>
    /// Required, so an update must state true or false explicitly rather than relying on the bool
    /// default of false.
    /// </summary>
    public required bool IsDefaultGlobally
    {
        get;
        set;
    }
}
