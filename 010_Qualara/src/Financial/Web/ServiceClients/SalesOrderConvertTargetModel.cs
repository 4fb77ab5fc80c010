/*
 * Names a conversion target by entity type, id and identifier. Both strings start null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderConvertTargetModel {
	public string EntityType { get; set; } = null!;
	public int Id { get; set; }
	public string Identifier { get; set; } = null!;
}
