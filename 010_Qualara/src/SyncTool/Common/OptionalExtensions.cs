using Qualara.Core.Contract.Api;

// In the root namespace, so every file of the SyncTool finds it without a using.
namespace Qualara.SyncTool
{
    public static class OptionalExtensions
    {
        /// <summary>The value as a given <see cref="Optional{T}"/>: <c>OrganizationalUnitId = id.New()</c>.</summary>
        public static Optional<T> New<T>(this T value) => Optional.New(value);
    }
}
