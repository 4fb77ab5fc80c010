/*
 * Holds a PDF reference as an entity with one Download string.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicPdfReference : EconomicEntity
    {
        public string Download { get; set; }
    }
}
