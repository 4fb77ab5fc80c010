namespace Qualara.Media.Web.ServiceClients
{
	using System;

	/// <summary>
	/// Генерирование миниатюр для x-content-media файлов через Media Viewer.
	/// </summary>
	public class ThumbnailSourceGenerationInfo
	{
		/// <summary>
		/// Сообщение ошибки генерации.
		/// </summary>
	    public string ErrorMessage { get; set; }

		/// <summary>
		/// Имя исходного файла для генерирования миниатюр.
		/// </summary>
	    public string FileName { get; set; }

		/// <summary>
		/// Дата последнего успешного генерирования миниатюр.
		/// Заполняется UTC-timestamp-ом.
		/// Если значение не заполнено, то Media Viewer может выполнять попытки генерации
		/// до тех пор, пока миниатюры не будут сгенерированы успешно или попытки не будут предприняты максимальное количество раз.
		/// </summary>
	    public DateTimeOffset? GeneratedAt { get; set; }

		/// <summary>
		/// Дата последней попытки генерации миниатюр. Заполняется UTC-timestamp-ом.
		/// </summary>
	    public DateTimeOffset? LastGenerationAttemptedAt { get; set; }
	}
}
