/*
 * Internal guard that checks an argument when called.
 */
namespace Qualara.Core.Validation.Guards
{
    internal interface IArgumentGuard
    {
        void CheckArg();
    }
}
