/*
 * Carries a partial change to one existing set of tag report preferences as a model update against
 * Tag. Only TagReportPreferencesId is required. Every other member is wrapped in Optional, so a
 * caller sets just the fields it means to change.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Emails;

namespace Qualara.Reports.Web.ServiceClients
{
	public class ChangeTagReportPreferencesModelUpdate : IModelUpdateContract<Tag>
	{
		/// <summary>
		/// The inner type is nullable, so the override value itself may be null.
		/// </summary>
		public Optional<TagPreferencesEmailAddressesOverrideModel?> BccEmailAddressesOverride { get; set; }
		public Optional<TagPreferencesEmailAddressesOverrideModel?> CcEmailAddressesOverride { get; set; }
		public Optional<EmailKind?> DefaultEmailKindOverride { get; set; }
		public Optional<bool> IsDefaultForAutoExport { get; set; }
		public Optional<bool> IsEmailSendAllowed { get; set; }
		public Optional<bool> IsPdfSupported { get; set; }
		public Optional<bool> IsPrintSupported { get; set; }
		public Optional<bool> IsSelectedOnUiByDefault { get; set; }
		public Optional<bool> IsXlsxSupported { get; set; }
		public Optional<int> LogicalPrinterId { get; set; }
		public Optional<bool> OverrideReportDefaultEmailKind { get; set; }
		public Optional<int> Quantity { get; set; }
		/// <summary>
		/// Because of the required modifier, every object initializer must set this id, so an
		/// update can't be built without a target.
		/// </summary>
		public required int TagReportPreferencesId { get; set; }
		public Optional<bool> UnselectOtherOnManualSelect { get; set; }
	}
}
