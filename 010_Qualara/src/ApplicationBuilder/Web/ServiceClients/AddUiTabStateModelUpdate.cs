/*
 * Model update for a UiTabContainerState that names one tab by system name and gives its
 * visibility. Both members are required at initialization.
 */
#region using

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

#endregion

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class AddUiTabStateModelUpdate : IModelUpdateContract<UiTabContainerState>
{
    #region Public Properties

    public required bool   IsVisible     { get; set; }
    public required string TabSystemName { get; set; }

    #endregion
}
