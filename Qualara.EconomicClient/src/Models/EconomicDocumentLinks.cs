/*
 * Holds a document's self link as a plain string, without deriving from EconomicEntity.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicDocumentLinks
{
    public string? Self { get; set; }
}
