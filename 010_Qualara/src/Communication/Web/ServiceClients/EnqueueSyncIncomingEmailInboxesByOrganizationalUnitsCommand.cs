/*
 * Command enqueueing inbox synchronization for a required list of organizational unit ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class EnqueueSyncIncomingEmailInboxesByOrganizationalUnitsCommand : ICommand
{
	public required IList<int> OrganizationalUnitIds { get; set; }
}
