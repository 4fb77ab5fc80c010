/*
 * Describes a media item with its file data, visibility, source kind and URL kind, plus optional
 * YouTube or Vimeo sources.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System;
	using System.Diagnostics;

	[DebuggerDisplay("MediaItem: Id={Id} MimeType={MimeType} FileName={FileName} MediaItemName={MediaItemName} UrlKind={UrlKind} CreatedAt={CreatedAt} UpdatedAt={UpdatedAt}" +
	                 "MediaSourceKind={MediaSourceKind} YoutubeSource={YoutubeSource} VimeoSource={VimeoSource} ")]
	public class MediaItem
	{
		public DateTimeOffset CreatedAt { get; set; }
		public int CreatedBy { get; set; }
		public string FileName { get; set; }
		public int Id { get; set; }
		public bool IsPublic { get; set; }
		public string MediaItemName { get; set; }
		public MediaSourceKind MediaSourceKind { get; set; }
		public string MimeType { get; set; }
		/// <summary>
		/// Size is nullable and may be left unset, unlike the other numeric fields.
		/// </summary>
		public long? Size { get; set; }
		public DateTimeOffset UpdatedAt { get; set; }
		public int UpdatedBy { get; set; }
		public UrlKind UrlKind { get; set; }
		/// <summary>
		/// The Vimeo and YouTube source objects are separate properties; nothing in this class ties
		/// either of them to MediaSourceKind.
		/// </summary>
		public VimeoMediaSource VimeoSource { get; set; }
		public YoutubeMediaSource YoutubeSource { get; set; }
	}
}
