namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Wraps a required EntityReference together with an organizational unit id, which is not
    /// required.
    /// </summary>
    public class EntityReferenceWithUnit
    {
        public required EntityReference EntityReference
        {
            get;
            set;
        }

        public int OrganizationalUnitId
        {
            get;
            set;
        }
    }
}
