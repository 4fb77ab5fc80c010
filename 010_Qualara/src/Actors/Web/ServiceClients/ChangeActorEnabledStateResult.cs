namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents the result of changing the enabled state of an actor.
    /// </summary>
    public class ChangeActorEnabledStateResult
    {
        /// <summary>
        /// Indicates whether the state change succeeded.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// The code describing the outcome of the state change.
        /// </summary>
        public ChangeActorEnabledStateResultCode ResultCode { get; set; }
    }
}
