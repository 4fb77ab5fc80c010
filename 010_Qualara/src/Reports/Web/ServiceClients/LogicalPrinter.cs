/*
 * A logical printer with an id, system and display names, an optional description and a system
 * flag.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Reports.Web.ServiceClients
{
	/// <summary>
	/// The debugger shows each instance by its Id and SystemName.
	/// </summary>
	[DebuggerDisplay("LogicalPrinter Id={Id} SystemName={SystemName}")]
	public class LogicalPrinter 
	{
		public string? Description { get; set; }
		public string DisplayName { get; set; }
		public int Id { get; set; }
		public bool IsSystem { get; set; }
		public string SystemName { get; set; }
	}
}
