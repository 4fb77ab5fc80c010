/*
 * Declares the settable fields of one data health check item: entity type, nullable id and
 * identifier, a warning with details, and a priority.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IDataHealthCheckItem
{
    string Details { get; set; }

    int? EntityId { get; set; }

    string EntityIdentifier { get; set; }

    string EntityType { get; set; }

    DataHealthCheckWarningPriorityKind Priority { get; set; }

    string Warning { get; set; }
}
