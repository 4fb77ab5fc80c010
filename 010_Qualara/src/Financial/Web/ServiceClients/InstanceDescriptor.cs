/*
 * Short description of a product instance: id, identifier, display name, product id and serial
 * number.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InstanceDescriptor
{
	public string DisplayName { get; set; } = default!;

	public int Id { get; set; }

	public string Identifier { get; set; }

	public int ProductId { get; set; }

	public string SerialNumber { get; set; }
}
