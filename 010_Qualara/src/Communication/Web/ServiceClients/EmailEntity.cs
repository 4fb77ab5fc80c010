/*
 * Stored email record holding subject, body, sender, recipient list, status, error message, file
 * identifier, external source, organizational unit and audit info, shown in the debugger by its
 * Id.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("EmailEntity Id={Id}")]
public class EmailEntity
{
	public string Body { get; set; }

	public ModificationInfo CreatedInfo { get; set; }

	public string EmailFileIdentifier { get; set; }

	public string ErrorMessage { get; set; }

	public ExternalEmailSource ExternalSource { get; set; }

	public int Id { get; set; }

	public int OrganizationalUnitId { get; set; }

	public List<EmailRecipient> Recipients { get; set; }

	public EmailAndName Sender { get; set; }

	/// <summary>
	/// Automatic CC and BCC addresses are kept as serialized strings, unlike Recipients, which is a
	/// typed list.
	/// </summary>
	public string SerializedAutomaticBccEmailAddresses { get; set; }

	public string SerializedAutomaticCcEmailAddresses { get; set; }

	public EmailEntityStatus Status { get; set; }

	public string Subject { get; set; }

	public ModificationInfo UpdatedInfo { get; set; }


	public EmailEntity()
	{
		// Starts empty, so recipients can be added without a null check.
		Recipients = new List<EmailRecipient>();
	}
}
