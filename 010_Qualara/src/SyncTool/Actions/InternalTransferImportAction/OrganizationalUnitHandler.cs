/*
 * Looks up organizational units by id. The first lookup fetches the full list from the service
 * client and keeps it keyed by Id for the handler's lifetime; later lookups never fetch again.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
	public class OrganizationalUnitHandler
	{
		private Dictionary<int, OrganizationalUnit> _organizationalUnits;
		private readonly InternalTransferServiceResolver _internalTransferServiceResolver;

		public OrganizationalUnitHandler(InternalTransferServiceResolver internalTransferServiceResolver)
		{
			_internalTransferServiceResolver = internalTransferServiceResolver;
		}

		private void InitializeOrganizationalUnits()
		{
			if (_organizationalUnits != null)
			{
				return;
			}

			_organizationalUnits = _internalTransferServiceResolver.OrganizationalUnitApiServiceClient.GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue().ToDictionary(ou => ou.Id, ou => ou);
		}

		public OrganizationalUnit GetOrganizationalUnit(int id)
		{
			InitializeOrganizationalUnits();
			// An id absent from the cached list throws KeyNotFoundException. Duplicate Ids in the
			// fetched list make ToDictionary throw during the load.
			return _organizationalUnits[id];
		}
	}
}
