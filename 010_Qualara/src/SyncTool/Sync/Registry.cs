/*
 * Gives the rest of the program static access to execution state: every Get and Set method passes
 * its arguments unchanged to Backend. Backend is the store registered from outside or, without
 * one, a store made by CreatePersistentBackend on first use. Backend is read on each call, so a
 * registration affects only the calls made after it, and values written through an earlier backend
 * are not carried over.
 */
using System.Runtime.CompilerServices;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Sync
{
    /// <summary>
    /// Static access to the execution state store. The backend can be registered from outside
    /// (<see cref="Backend"/>); without a registration the store from
    /// <see cref="CreatePersistentBackend"/> is used.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// Lazy runs CreatePersistentBackend at most once, on the first read of Backend while no
        /// store is registered. In its default thread-safe mode, concurrent first reads share one
        /// instance.
        /// </summary>
        private static readonly Lazy<IExecutionStateStore> _defaultBackend =
            new(CreatePersistentBackend);

        /// <summary>
        /// This field is volatile so that a store registered on one thread is seen by readers on
        /// other threads; null means nothing is registered.
        /// </summary>
        private static volatile IExecutionStateStore _backend;

        /// <summary>
        /// The store used for all reads and writes of state; must not be set to <c>null</c>.
        /// </summary>
        public static IExecutionStateStore Backend
        {
            // Once a store is registered, the default is never created unless Backend was read
            // before the registration.
            get => _backend ?? _defaultBackend.Value;
            // Rejecting null keeps the getter's null check meaning that nothing is registered, so
            // a registration cannot be undone by setting null.
            set => _backend = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Uses the registry store from the Windows helper assembly when it is available;
        /// otherwise the file store under <c>%LOCALAPPDATA%</c>.
        /// </summary>
        public static IExecutionStateStore CreatePersistentBackend()
        {
            // The store type is looked up by name at run time, and a lookup that returns no type
            // selects the file store.
            var type = WindowsHelperAssembly.GetType("Qualara.SyncTool.Sync.WindowsRegistryExecutionStateStore");

            // A type that is found but does not implement IExecutionStateStore also falls through
            // to the file store.
            if (type != null && Activator.CreateInstance(type) is IExecutionStateStore store)
            {
                return store;
            }

            // The file location is the default one described in FileExecutionStateStore's
            // constructor.
            return new FileExecutionStateStore();
        }

        public static int GetCurrentSequenceNo(
            string definitionIdentifier,
            string tenant,
            string orgUnits)
        {
            return Backend.GetCurrentSequenceNo(
                definitionIdentifier,
                tenant,
                orgUnits);
        }

        public static void SetCurrentSequenceNo(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            int value)
        {
            Backend.SetCurrentSequenceNo(
                definitionIdentifier,
                tenant,
                orgUnits,
                value);
        }

        public static DateTimeOffset? GetDateTimeOffset(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key)
        {
            return Backend.GetDateTimeOffset(
                definitionIdentifier,
                tenant,
                orgUnits,
                key);
        }

        public static void SetDateTimeOffset(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key,
            DateTimeOffset value)
        {
            Backend.SetDateTimeOffset(
                definitionIdentifier,
                tenant,
                orgUnits,
                key,
                value);
        }

        public static string GetString(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key)
        {
            return Backend.GetString(
                definitionIdentifier,
                tenant,
                orgUnits,
                key);
        }

        public static void SetString(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key,
            string value)
        {
            Backend.SetString(
                definitionIdentifier,
                tenant,
                orgUnits,
                key,
                value);
        }

        public static int? GetEntityId(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key)
        {
            return Backend.GetEntityId(
                definitionIdentifier,
                tenant,
                orgUnits,
                key);
        }

        public static void SetEntityId(
            string definitionIdentifier,
            string tenant,
            string orgUnits,
            string key,
            int value)
        {
            Backend.SetEntityId(
                definitionIdentifier,
                tenant,
                orgUnits,
                key,
                value);
        }

        /// <summary>
        /// This is the only pair of wrappers without a definition identifier, since tokens are
        /// addressed by tenant and user alone.
        /// </summary>
        public static string GetRefreshToken(
             string tenant,
            string user)
        {
            return Backend.GetRefreshToken(
                 tenant,
                user);
        }

        public static void SetRefreshToken(
             string tenant,
            string user,
            string refreshToken)
        {
            Backend.SetRefreshToken(
                 tenant,
                user,
                refreshToken);
        }
    }
}
