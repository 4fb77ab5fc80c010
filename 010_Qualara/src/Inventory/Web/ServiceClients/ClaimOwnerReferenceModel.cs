/*
 * Owner reference model with a plain OwnerId, plus DisplayName and Identifier wrapped in Optional.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClaimOwnerReferenceModel
{
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
    public int OwnerId { get; set; }
}
