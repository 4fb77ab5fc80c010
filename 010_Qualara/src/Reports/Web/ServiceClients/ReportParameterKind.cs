/*
 * Value types a report parameter can have, numbered from 1, so 0 names no member.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
	[GenerateStringHandlerEnumValues]
	public enum ReportParameterKind
	{
		String = 1,
		Boolean = 2,
		DateTime = 3,
		Integer = 4,
		Float = 5,
	}
}
