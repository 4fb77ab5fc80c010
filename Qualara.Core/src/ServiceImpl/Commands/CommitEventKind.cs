/*
 * Tells a commit whether the model was created or updated.
 */
namespace Qualara.Core.ServiceImpl.Commands
{
    public enum CommitEventKind
    {
        Create,

        Update
    }
}
