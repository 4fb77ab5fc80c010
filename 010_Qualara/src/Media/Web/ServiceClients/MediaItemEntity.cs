namespace Qualara.Media.Web.ServiceClients
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// In the debugger string the MimeType label shows MediaType, because this entity has no
	/// MimeType property.
	/// </summary>
	[DebuggerDisplay("MediaItemEntity: Id={Id} MimeType={MediaType} FileName={FileName} MediaItemName={MediaItemName} MediaSourceKind={MediaSourceKind} YoutubeSource={YoutubeSource} VimeoSource={VimeoSource}")]
	public class MediaItemEntity
	{
		public DateTimeOffset CreatedAt { get; set; }
		public int CreatedBy { get; set; }
		public string FileName { get; set; }
		public int Id { get; set; }
		/// <summary>
		/// Kept alongside MediaSourceKind; a change to one should be reflected in the other.
		/// </summary>
		public bool IsFileSystemSource { get; set; }
		public bool IsPublic { get; set; }
		public string MediaItemName { get; set; }
		public MediaSourceKind MediaSourceKind { get; set; }
		public string MediaType { get; set; }

		/// <summary>
		/// Ссылка на файл в котором содержится копия данного медиа-элемента
		/// с оптимизированным размером для использования в клиентских приложениях.
		/// </summary>
		public int? OptimizedFileId { get; set; }
		public long? Size { get; set; }

		/// <summary>
		/// Генерирование миниатюр для x-content-media файлов.
		/// </summary>
		public ThumbnailSourceGenerationInfo ThumbnailSourceGeneration { get; set; }
		public DateTimeOffset UpdatedAt { get; set; }
		public int UpdatedBy { get; set; }
		public VimeoMediaSource VimeoSource { get; set; }
		public YoutubeMediaSource YoutubeSource { get; set; }
	}
}
