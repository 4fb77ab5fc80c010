/*
 * Adds a set of tag report preferences to a tag as a model update. The report, organizational
 * unit, logical printer and quantity are required and must be set when the object is built. The
 * rest, including an optional Guid GlobalId, are wrapped in Optional. The fields match the change
 * update, but there Quantity and LogicalPrinterId are Optional and the target is an existing
 * preferences id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Emails;
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateTagReportPreferencesModelUpdate : IModelUpdateContract<Tag>
	{
		public Optional<TagPreferencesEmailAddressesOverrideModel?> BccEmailAddressesOverride { get; set; }
		public Optional<TagPreferencesEmailAddressesOverrideModel?> CcEmailAddressesOverride { get; set; }
		public Optional<EmailKind?> DefaultEmailKindOverride { get; set; }
		public Optional<Guid> GlobalId { get; set; }
		public Optional<bool> IsDefaultForAutoExport { get; set; }
		public Optional<bool> IsEmailSendAllowed { get; set; }
		public Optional<bool> IsPdfSupported { get; set; }
		public Optional<bool> IsPrintSupported { get; set; }
		public Optional<bool> IsSelectedOnUiByDefault { get; set; }
		public Optional<bool> IsXlsxSupported { get; set; }
		public required int LogicalPrinterId { get; set; }
		public required int OrganizationalUnitId { get; set; }
		public Optional<bool> OverrideReportDefaultEmailKind { get; set; }
		public required int Quantity { get; set; }
		public required int ReportId { get; set; }
		public Optional<bool> UnselectOtherOnManualSelect { get; set; }
	}
}
