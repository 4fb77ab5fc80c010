namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents different scheduling options.
	/// </summary>
	public class ScheduleOptions {
		/// <summary>
		/// Gets or sets the day of the month.
		/// </summary>
		public int? DayOfMonth { get; set; }

		/// <summary>
		/// Gets or sets the event to run after kind.
		/// </summary>
		public RunAfterEventKind? EventToRunAfterKind { get; set; }

		/// <summary>
		/// Gets or sets the month.
		/// </summary>
		public WorkflowMonthKind? Month { get; set; }

		/// <summary>
		/// Gets or sets the repetition count.
		/// </summary>
		public int? RepetitionsCount { get; set; }

		/// <summary>
		/// Gets or sets the repetition time span kind.
		/// </summary>
		public int? RepetitionTimeSpan { get; set; }

		/// <summary>
		/// Gets or sets the kind of the repetition time span.
		/// </summary>
		public TimeSpanKind? RepetitionTimeSpanKind { get; set; }

		/// <summary>
		/// Gets or sets the step guid to run after.
		/// </summary>
		public System.Guid? RunAfterStepGuid { get; set; }

		/// <summary>
		/// Gets or sets the scheduling kind.
		/// </summary>
		public WorkflowSchedulingKind SchedulingKind { get; set; }

		/// <summary>
		/// Gets or sets the time span.
		/// </summary>
		public int TimeSpan { get; set; }

		/// <summary>
		/// Gets or sets the kind of the time span.
		/// </summary>
		public TimeSpanKind TimeSpanKind { get; set; }

		/// <summary>
		/// Gets or sets the year.
		/// </summary>
		public int? Year { get; set; }
	}
}
