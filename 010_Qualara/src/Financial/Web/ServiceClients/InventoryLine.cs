/*
 * One inventory line with required display name and identifier, a decimal quantity and an optional
 * remark.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InventoryLine
{
	public required string DisplayName { get; set; }

	public required string Identifier { get; set; }

	public decimal Quantity { get; set; }

	public string? Remark { get; set; } = default!;
}
