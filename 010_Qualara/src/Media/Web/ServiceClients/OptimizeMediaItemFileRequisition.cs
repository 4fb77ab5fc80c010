namespace Qualara.Media.Web.ServiceClients
{
	using System;
	using System.Diagnostics;

	using Qualara.Core.Contract.WorkQueues;

	/// <summary>
	/// Заявка на оптимизацию файла медиа-элемента путём создания соответствующего изображения с пониженным разрешением.
	/// </summary>
	[DebuggerDisplay("OptimizeMediaItemFileRequisition Id={Id}")]
	public class OptimizeMediaItemFileRequisition
	{
		/// <summary>
		/// Дата создания заявки в UTC.
		/// </summary>
		public DateTimeOffset CreatedAt { get; set; }
		/// <summary>
		/// Сообщение об ошибке при обработке <see cref="Id"/> заявки.
		/// </summary>
		public string Error { get; set; }
		/// <summary>
		/// Идентификатор заявки. Присваиватеся при создании.
		/// </summary>
		public int Id { get; set; }
		/// <summary>
		/// Максимальный размер изображения по ширине или высоте, в пикселях.
		/// </summary>
		public int? MaxImageSizeInPixels { get; set; }
		/// <summary>
		/// Идентификатор медиа-элемента, для которого создаётся заявка.
		/// </summary>
		public required int MediaItemEntityId { get; set; }
		/// <summary>
		/// Состояние заявки.
		/// </summary>
		public BackgroundWorkerRequisitionState State { get; set; }
		/// <summary>
		/// Дата последней модификации заявки в UTC.
		/// </summary>
		public DateTimeOffset UpdatedAt { get; set; }
	}
}
