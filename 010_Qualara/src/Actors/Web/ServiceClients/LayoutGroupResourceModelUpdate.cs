/*
 * Update contract for a LayoutGroup that names a required culture and an optional new display
 * name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class LayoutGroupResourceModelUpdate : IModelUpdateContract<LayoutGroup>
{
    public required string CultureName { get; set; }
    public Optional<string> DisplayName { get; set; }
}
