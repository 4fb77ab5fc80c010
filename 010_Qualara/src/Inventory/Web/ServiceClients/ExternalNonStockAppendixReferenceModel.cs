/*
 * Non-stock appendix source reference: optional id and identifier, plus a plain, non-required
 * source type string.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ExternalNonStockAppendixReferenceModel
{
    public Optional<int> SourceId { get; set; }
    public Optional<string?> SourceIdentifier { get; set; }
    public string SourceType { get; set; }
}
