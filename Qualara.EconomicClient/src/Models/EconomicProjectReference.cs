/*
 * Refers to a project by its number alone.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicProjectReference: EconomicEntity
    {
        public int ProjectNumber { get; set; }
    }
}
