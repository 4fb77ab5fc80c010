/*
 * States of one list, named by ListSystemName, with the default state and the quick access states
 * given by id rather than as objects.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Localization;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiListStatesModel
{
    public Nullable<int> DefaultStateId
    {
        get;
        set;
    }
    public string ListSystemName
    {
        get;
        set;
    }
    public IList<int> QuickAccessStateIds
    {
        get;
        set;
    }
    public IList<UiListState> UiListStates
    {
        get;
        set;
    }

    public UiListStatesModel()
    {
        // Both lists start empty so callers can add to them directly.
        QuickAccessStateIds = new List<int>();
        UiListStates = new List<UiListState>();
    }
}
