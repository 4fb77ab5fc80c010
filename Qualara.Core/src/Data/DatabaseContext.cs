/*
 * Keeps the database settings for the current async flow. Each scope puts a new context into
 * async-local storage and puts the previous one back when disposed. `Current` falls back to a
 * global context built from the default settings when no scope is active. A context opened with
 * the null `BlockAccess` settings throws from its accessors. Dispose scopes in reverse order of
 * creation, because each one remembers only the context that was active when it opened.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Threading;
using Qualara.Core.Data.Settings;
using NLog;
using System;

namespace Qualara.Core.Data
{
    public class DatabaseContext : IDatabaseContext
    {
        /// <summary>
        /// The value flows with the async execution context, so scopes opened in different flows do
        /// not see each other.
        /// </summary>
        private static readonly IAsyncLocalStorage<IDatabaseContext> _dbContextStorage = new AsyncLocalStorage<IDatabaseContext>();
        public static readonly DatabaseContext GlobalContext = new DatabaseContext(DatabaseSettings.Default);

        private static IDatabaseContext AsyncLocalDatabaseContext
        {
            get => _dbContextStorage.Get();
            set => _dbContextStorage.Set(value);
        }

        private readonly DatabaseSettings _databaseSettings;

        private DatabaseContext(DatabaseSettings databaseSettings)
        {
            _databaseSettings = databaseSettings;
        }

        public bool IsMigrationGenerationContext { get; private init; }
        public bool IsAccessBlocked { get; private init; }

        private void EnsureAccessGranted()
        {
            if (IsAccessBlocked)
            {
                throw new InvalidOperationException("Database access has been blocked in the current scope");
            }
        }

        public string GetCurrentSchemaName()
        {
            EnsureAccessGranted();
            return _databaseSettings.SchemaName;
        }


        public DatabaseSettings GetCurrentDatabaseSettings()
        {
            EnsureAccessGranted();
            return _databaseSettings;
        }

        /// <summary>
        /// With no scope open in this flow, the shared global context built from
        /// `DatabaseSettings.Default` is returned.
        /// </summary>
        public static IDatabaseContext Current => AsyncLocalDatabaseContext ?? GlobalContext;

        public static IDisposable BeginScope(DatabaseSettings databaseSettings)
        {
            return new DatabaseContextScope(databaseSettings);
        }

        public static IDisposable BeginGlobalScope()
        {
            // This puts the global settings into a fresh async-local context, which hides any
            // outer scope until disposed.
            return new DatabaseContextScope(GlobalContext._databaseSettings);
        }

        public static IDisposable BeginMigrationGenerationScope()
        {
            return new DatabaseContextScope(GlobalContext._databaseSettings, isMigrationGenerationContext: true);
        }

        private class DatabaseContextScope : IDisposable
        {
            private readonly IDatabaseContext _prev;

            public DatabaseContextScope(DatabaseSettings databaseSettings, bool isMigrationGenerationContext = false)
            {
                _prev = AsyncLocalDatabaseContext;
                // The `==` here compares references, so only a null settings value (`BlockAccess`)
                // blocks access. That lets the accessors throw before touching the null settings.
                AsyncLocalDatabaseContext = new DatabaseContext(databaseSettings)
                {
                    IsAccessBlocked = databaseSettings == DatabaseSettings.BlockAccess,
                    IsMigrationGenerationContext = isMigrationGenerationContext
                };
            }


            public void Dispose()
            {
                // Restoring the saved predecessor, which may be null, makes `Current` fall back to
                // the global context again.
                AsyncLocalDatabaseContext = _prev;
            }
        }
    }
}
