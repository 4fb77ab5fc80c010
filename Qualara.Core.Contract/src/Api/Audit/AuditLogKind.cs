/*
 * Kinds of audit log entry; values start at 1, so default(AuditLogKind), which is 0, matches no
 * member.
 */
namespace Qualara.Core.Contract.Api.Audit;

public enum AuditLogKind
{
    Added = 1,
    Updated = 2,
    Deleted = 3,
    CutoffMarker = 4,
}
