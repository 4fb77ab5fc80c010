using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;


// =============================================================================
// MessageDialog.razor.cs
//
// Sends a message by e-mail, with a subject and optional attachments, or by SMS.
// Sending is disabled when there is no connection, and an error is shown rather than thrown.
// =============================================================================

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class MessageDialog : Microsoft.AspNetCore.Components.ComponentBase
{
	private bool _email = true;
	private string? _subject, _text;
	private SendProductInstanceMessageRecipientPreferenceKind _recipient = SendProductInstanceMessageRecipientPreferenceKind.Owner;
	private readonly List<MessageAttachment> _attachments = [];
	private bool _busy;
	private string? _error, _result;

	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>Called with the chosen method, subject, text, recipient preference and attachments; returns (sent, failed, error).</summary>
	[Parameter, EditorRequired]
	public Func<bool, string?, string, SendProductInstanceMessageRecipientPreferenceKind, IReadOnlyList<MessageAttachment>, Task<(int Sent, int Failed, string? Error)>>? Send { get; set; }
	[Parameter, EditorRequired] public string Name { get; set; } = "";

	/// <summary>Whether attachments may be added.</summary>
	[Parameter] public bool AllowAttachments { get; set; }

	/// <summary>Whether the product's owner-versus-user message recipient preference must be chosen.</summary>
	[Parameter] public bool AskRecipient { get; set; }
	[Parameter] public EventCallback OnClose { get; set; }

	private async Task AddAttachmentsAsync(InputFileChangeEventArgs e)
	{
		this._error = null;
		try
		{
			// Takes at most 20 files per pick; picking more makes GetMultipleFiles throw, and the
			// error is reported with nothing added.
			foreach (var file in e.GetMultipleFiles(20))
			{
				// Each file is capped at 20,000,000 bytes; a larger file throws in the loop, so
				// files read before it stay attached.
				await using var stream = file.OpenReadStream(20_000_000);
				using var memory = new MemoryStream();
				await stream.CopyToAsync(memory);
				// Copied into memory so the attachment outlives the browser file stream, which is
				// disposed at the end of each pass.
				this._attachments.Add(new MessageAttachment(file.Name, file.ContentType, memory.ToArray()));
			}
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			this._error = this.Errors.Report(ex);
		}
	}

	private async Task SendAsync()
	{
		this._busy = true;
		// Old messages are cleared first so a result from an earlier send is not shown next to a
		// new attempt.
		this._error = this._result = null;
		try
		{
			var (sent, failed, error) = await this.Send!(this._email, this._subject, this._text ?? "", this._recipient, this._attachments);
			// A returned error is shown next to the counts, because some messages may have been
			// sent even though others failed.
			if (error is not null)
			{
				this._error = error;
			}
			this._result = this.T.Format("Sendt: {0} · fejlet: {1}", sent, failed);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Being offline gets its own message; any other failure is reported through Errors.
			this._error = ex is OfflineException
				? this.T["Sapera kan ikke nås lige nu."]
				: this.Errors.Report(ex);
		}
		finally
		{
			// Runs in finally so the send button comes back even after an exception.
			this._busy = false;
		}
	}
}
