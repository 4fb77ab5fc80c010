/*
 * Tab container states with the default given as an object; States starts empty, while
 * DefaultState stays null until it is assigned.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiTabContainerStatesModel
{
    public UiTabContainerState DefaultState
    {
        get;
        set;
    }
    public IList<UiTabContainerState> States
    {
        get;
        set;
    }

    public UiTabContainerStatesModel()
    {
        States = new List<UiTabContainerState>();
    }
}
