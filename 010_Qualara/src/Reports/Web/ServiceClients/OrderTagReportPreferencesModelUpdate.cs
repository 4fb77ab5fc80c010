/*
 * Tag model update that gives the order of preference entries, by GlobalId, within one
 * organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;
using System;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class OrderTagReportPreferencesModelUpdate : IModelUpdateContract<Tag>
	{
		public required IReadOnlyList<Guid> OrderedGlobalIds { get; set; }
		public required int OrganizationalUnitId { get; set; }
	}
}
