/*
 * Gives the main task creation outcome: created, already exists, or task type not set.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderMainTaskCreationResultCode
{
    Created = 1,
    AlreadyExists = 2,
    TaskTypeIsNotSet = 3,
}
