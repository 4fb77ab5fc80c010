/*
 * Holds a field kind, position and type field UUID; unlike the layout entity, FieldKind is not
 * required here.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderLayoutFieldPositionSource
    {
        public SalesOrderFieldKind FieldKind { get; set; }

        public SalesOrderFieldPosition? Position { get; set; }

        public Guid? TypeFieldUuid { get; set; }
    }
}
