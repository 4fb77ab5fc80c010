/*
 * Input form of a conversion source: entity id, a required type name and an optional identifier.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class FinancialEntityConvertSourceModel
{
    public int EntityId { get; set; }
    public Optional<string> EntityIdentifier { get; set; }
    public required string EntityType { get; set; }
}
