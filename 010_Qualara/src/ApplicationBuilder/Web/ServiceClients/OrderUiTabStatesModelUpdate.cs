/*
 * Model update on a UiTabContainerState that carries tab system names in the wanted order, as a
 * required read-only list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class OrderUiTabStatesModelUpdate : IModelUpdateContract<UiTabContainerState>
    {
        public required IReadOnlyList<string> OrderedTabSystemNames { get; set; }
    }
}
