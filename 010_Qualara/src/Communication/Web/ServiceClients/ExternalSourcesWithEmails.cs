/*
 * List of external source ids that have emails, empty rather than null when built.
 */
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients;

public class ExternalSourcesWithEmails
{
	public IList<int> ExternalSourceIds { get; set; }


	public ExternalSourcesWithEmails()
	{
		ExternalSourceIds = new List<int>();
	}
}
