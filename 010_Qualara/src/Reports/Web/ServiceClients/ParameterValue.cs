/*
 * A report parameter value. ParameterKind picks the kind, and each typed value slot is wrapped in
 * Optional. Only the string slot allows null.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class ParameterValue
	{
		public Optional<bool> BoolValue { get; set; }
		public Optional<DateTimeOffset> DateTimeValue { get; set; }
		public Optional<decimal> DecimalValue { get; set; }
		public Optional<int> IntValue { get; set; }
		public ReportParameterKind ParameterKind { get; set; }
		public Optional<string?> StringValue { get; set; }
	}
}
