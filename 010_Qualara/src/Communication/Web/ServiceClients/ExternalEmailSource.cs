/*
 * An external email source, given by source id and source type name.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class ExternalEmailSource
{
	public int SourceId { get; set; }

	public string SourceType { get; set; }
}
