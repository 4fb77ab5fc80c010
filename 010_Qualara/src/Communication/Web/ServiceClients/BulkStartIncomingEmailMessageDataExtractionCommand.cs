/*
 * Command carrying the inputs for starting data extraction over many incoming email messages at
 * once: a required date range, plus Optional lists of organizational unit ids and extraction
 * states.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class BulkStartIncomingEmailMessageDataExtractionCommand : ICommand
{
	public required Range<DateTimeOffset?> DateRange { get; set; }

	public Optional<IList<int>> OrganizationalUnitIds { get; set; }

	public Optional<IList<IncomingEmailMessageDataExtractionState>> States { get; set; }
}
