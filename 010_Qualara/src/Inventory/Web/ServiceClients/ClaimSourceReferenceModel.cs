/*
 * Source reference model in which SourceId and SourceType are plain members, while the identifier
 * and item fields are wrapped in Optional.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClaimSourceReferenceModel
{
    public int SourceId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SourceIdentifier { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> SourceItemId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SourceItemType { get; set; }
    public string SourceType { get; set; }
}
