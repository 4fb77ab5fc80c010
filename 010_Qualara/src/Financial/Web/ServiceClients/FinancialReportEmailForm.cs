/*
 * Form data for emailing a financial report: subject, body, recipients, report file name and
 * culture, plus report attachments and attached media item references.
 */
using Qualara.Media.Web.ServiceClients;


namespace Qualara.Financial.Web.ServiceClients
{
	public class FinancialReportEmailForm
	{
		public IList<MediaItemReference> AttachmentMediaItemReferences { get; set; }
		public string Body { get; set; }
		public IList<ReportAttachment> ReportAttachments { get; set; }
		public string ReportCultureName { get; set; }
		public string ReportFileName { get; set; }
		public string Subject { get; set; }
		public List<PrefixedEmailAndName> To { get; set; }

		/// <summary>
		/// Starting all three collections empty lets callers add recipients and attachments without
		/// null checks; the string properties stay null until set.
		/// </summary>
		public FinancialReportEmailForm()
		{
			AttachmentMediaItemReferences = new List<MediaItemReference>();
			ReportAttachments = new List<ReportAttachment>();
			To = new List<PrefixedEmailAndName>();
		}
	}
}
