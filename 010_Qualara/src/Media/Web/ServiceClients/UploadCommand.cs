/*
 * A command that uploads one file's stream under a file name for a given media item.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System.Diagnostics;
	using System.IO;

	using Qualara.Core.Contract.Api.Commands;
	using Qualara.Core.Contract.Upload;

	[DebuggerDisplay("'{MediaItemId} - {FileName}''")]
	public class UploadCommand : ICommand, IMultipartUploadCommand
	{
		public required string FileName { get; set; }
		/// <summary>
		/// Nothing in this class disposes the stream, so the caller keeps ownership of it.
		/// </summary>
		public required Stream FileRepresentation { get; set; }
		public required int MediaItemId { get; set; }
	}
}
