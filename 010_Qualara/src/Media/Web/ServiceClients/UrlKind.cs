namespace Qualara.Media.Web.ServiceClients
{
	/// <summary>
	/// Values follow declaration order; Direct is 0 and the default.
	/// </summary>
	public enum UrlKind
	{
		/// <summary>
		/// Описывает прямую ссылку на контент.
		/// </summary>
		Direct,

		/// <summary>
		/// Ссылку на страницу с разметкой контента.
		/// </summary>
		/// <remarks>Например, страницу в youtube.com</remarks>
		Page,

		/// <summary>
		/// Требуется загрузить данные с внешнего сервера, чтобы получить итоговый URL.
		/// Предполагается использование <see cref="UrlRoutingServiceClientExtensions.GetMediaItemUrl"/>
		/// </summary>
		Deferred
	}
}
