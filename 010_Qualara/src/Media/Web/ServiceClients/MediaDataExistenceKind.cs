namespace Qualara.Media.Web.ServiceClients
{
	/// <summary>
	/// Тим сущности медиа-файлов для определения наличия данных.
	/// </summary>
	public enum MediaDataExistenceKind
	{
		/// <summary>
		/// Тип записи - папка медиа-элементов.
		/// </summary>
		MediaFolder,

		/// <summary>
		/// Тип записи - медиа-элемент.
		/// </summary>
		MediaItem
	}
}
