namespace Qualara.Actors.Web.ServiceClients
{
    public enum ActorsEavFieldUsageKind
    {
        /// <summary>
        /// Field can be added on actor detail view.
        /// </summary>
        Actor = 1,
        
        /// <summary>
        /// Field can be added on role detail view.
        /// </summary>
        Role = 2,

        /// <summary>
        /// Field can be added to layout.
        ///  It can be also added on actor or role detail views.
        /// </summary>
        Layout = 3,
    }
}
