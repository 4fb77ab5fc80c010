namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// The scheduling permission type system names.
/// </summary>
public static class SchedulingPermissionTypeSystemNames
{
    #region preinstalled permissions

    /// <summary>
    /// The calendar task permission definition for change state.
    /// </summary>
    public const string CalendarTaskChangeState = "CalendarTask.ChangeState";

    /// <summary>
    /// The calendar task permission definition for create.
    /// </summary>
    public const string CalendarTaskCreate = "CalendarTask.Create";

    /// <summary>
    /// The calendar task permission definition for delete.
    /// </summary>
    public const string CalendarTaskDelete = "CalendarTask.Delete";

    /// <summary>
    /// The calendar task permission definition for edit.
    /// </summary>
    public const string CalendarTaskEdit = "CalendarTask.Edit";

    /// <summary>
    /// The calendar task permission definition for read.
    /// </summary>
    public const string CalendarTaskRead = "CalendarTask.Read";

    #endregion
}
