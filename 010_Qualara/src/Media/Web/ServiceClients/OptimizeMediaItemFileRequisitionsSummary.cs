namespace Qualara.Media.Web.ServiceClients
{
	/// <summary>
	/// Сводка по ожидаемым и упавшим заявкам на оптимизацию файлов медиа-элементов.
	/// </summary>
	public class OptimizeMediaItemFileRequisitionsSummary
	{
		/// <summary>
		/// Последняя упавшая заявка на оптимизацию файлов медиа-элементов.
		/// </summary>
		public OptimizeMediaItemFileRequisition LastFailedRequisition { get; set; }
		/// <summary>
		/// Количество ожидаемых заявок на оптимизацию файлов медиа-элементов.
		/// </summary>
		public int PendingRequisitionsCount { get; set; }
	}
}
