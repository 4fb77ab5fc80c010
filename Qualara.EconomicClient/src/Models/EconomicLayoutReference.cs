/*
 * Identifies a layout by number and self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicLayoutReference : EconomicEntity
{
    public int LayoutNumber { get; set; }
}
