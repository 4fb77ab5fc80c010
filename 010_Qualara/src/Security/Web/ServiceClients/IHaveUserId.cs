namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Contract for a settable integer user id that requests or commands can share.
    /// </summary>
    public interface IHaveUserId
    {
        /// <summary>
        /// The user id.
        /// </summary>
        int UserId { get; set; }
    }
}
