/*
 * Result of enqueueing inbox syncs by organizational unit: a result code and the requisition ids.
 */
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients;

public class EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult
{
	public IList<int> RequisitionIds { get; set; }

	public EnqueueSyncIncomingEmailInboxesByScopeResultCode ResultCode { get; set; }


	public EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsResult()
	{
		// Empty by default, so a result with no requisitions holds an empty list rather than null.
		RequisitionIds = new List<int>();
	}
}
