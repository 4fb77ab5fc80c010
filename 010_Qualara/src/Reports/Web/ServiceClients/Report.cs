/*
 * Full model of a report: its names, email defaults, hot key, tooltip, parameters with
 * user-defined defaults, files, tags, and creation and update info. The constructor sets all four
 * collections to empty lists, so a newly built report never exposes them as null.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Emails;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Reports.Web.ServiceClients
{
	/// <summary>
	/// The debugger shows each report by its Id and SystemName.
	/// </summary>
	[DebuggerDisplay("Report Id={Id} SystemName={SystemName}")]
	public class Report 
	{
		public string? BccEmailAddresses { get; set; }
		public string? CcEmailAddresses { get; set; }
		public ModificationInfo CreatedInfo { get; set; }
		public EmailKind? DefaultEmailKind { get; set; }
		public bool DisableAutomaticUpdate { get; set; }
		public string DisplayName { get; set; }
		public string? HelpTagSystemName { get; set; }
		/// <summary>
		/// A nullable byte, so the hot key code is either absent or a value from 0 to 255.
		/// </summary>
		public byte? HotKeyCode { get; set; }
		public int Id { get; set; }
		public ReportMetadataUpdateSkipInfo? MetadataUpdateSkipInfo { get; set; }
		public ReportNativePdfProperties? NativePdfProperties { get; set; }
		public List<ReportParameterUserDefinedDefaultValue> ParameterDefaultValues { get; set; }
		public IList<ReportFileParameter> Parameters { get; set; }
		public List<ReportFile> ReportFiles { get; set; }
		public string SystemName { get; set; }
		public IList<Tag> Tags { get; set; }
		public string? Tooltip { get; set; }
		public ModificationInfo UpdatedInfo { get; set; }

		public Report()
		{
			ParameterDefaultValues = [];
			Parameters = [];
			ReportFiles = [];
			Tags = [];
		}
	}
}
