/*
 * Supplies the core module's container registrations and its startup hook. RegisterComponents maps
 * interfaces to default implementations through plain, singleton, instance, factory and multiple
 * registrations. Many of the mappings are open generics, which close over whatever entity or model
 * type is requested. Several defaults are empty or no-op implementations, such as
 * EmptyModelValidator and the NoOp tenant security types. Init runs the base initialisation and
 * then routes TaskQueue task start notifications to BaseSessionScope.
 */
namespace Qualara.Core
{
    using Common;
    using Common.Ordering;
    using Client;
    using App;
    using App.ModuleInits;
    using Audit;
    using Authentication;
    using Caching;
    using Container;
    using Contract.App;
    using Contract.Batching;
    using Contract.Batching.CommandSequences;
    using Contract.Logging;
    using Contract.Service.Batch;
    using Contract.Service.Common;
    using Contract.Service.Metadata;
    using Contract.Threading;
    using Contract.Tokens;
    using Contract.Validation;
    using Contract.WebClient.ContentSerializers;
    using Data;
    using Data.Schema;
    using Data.Scope;
    using Data.Settings;
    using DateAndTime;
    using DeleteProcessing;
    using Diagnostic;
    using EventBus;
    using Hashing;
    using Logging.NLog;
    using MarkAsDeleted;
    using MemoryManagement;
    using ModelInit;
    using ModelUpdates.Providers;
    using ModelUpdates.Session;
    using Monitoring;
    using Operations;
    using RuntimeCommands;
    using Scrambler;
    using Services;
    using ServiceImpl.Commands;
    using ServiceImpl.Requests;
    using Tasks;
    using Tenant.Deployment;
    using Upload;
    using Systems;
    using Validation;

    public class ModuleInit : CoreModuleInit
    {
        public override void RegisterComponents(IAppContainerRegistry container)
        {
            container.Register<IDeveloperContext, DeveloperContext>();
            container.RegisterSingleton<IInitializationScopeService, InitializationContext>();
            // An open generic mapping: resolving IAsyncLocalStorage<Foo> yields
            // AsyncLocalStorage<Foo>, and the same holds for every other type argument.
            container.Register(typeof(IAsyncLocalStorage<>), typeof(AsyncLocalStorage<>));
            // Both the plain and the generic logger are singletons, so ILog<T> gets one
            // NlogLogger<T> for each closed T.
            container.RegisterSingleton(typeof(ILog), typeof(NlogLogger));
            container.RegisterSingleton(typeof(ILog<>), typeof(NlogLogger<>));
            container.RegisterSingleton<IMonitoringLog, MonitoringLog>();
            container.Register<ITimerService, TimerService>();
            container.Register<INonOverlappingTickTimer, NonOverlappingTickTimer>();
            container.Register<ISystemControls, SystemControls>();
            container.Register<IApiNamingPolicy, ApiNamingPolicy>();

            container.Register(typeof(IOnCommitHandler<>), typeof(SimpleOnCommitHandler<>));

            // Create and update validation default to EmptyModelValidator for any model type.
            container.Register(typeof(ICreateModelValidator<>), typeof(EmptyModelValidator<>));
            container.Register(typeof(IUpdateModelValidator<>), typeof(EmptyModelValidator<>));
            container.Register(typeof(ICreateModelValidator<>), typeof(EmptyModelValidator<>));
            container.Register(typeof(IUpdateModelValidator<>), typeof(EmptyModelValidator<>));
            container.Register(typeof(IEntityByIdProvider<>), typeof(EntityByIdProvider<>));
            container.Register(typeof(IEntityDeletionHandler<>), typeof(EntityDeletionHandler<>));
            container.Register(typeof(IEntityDeletionHandler), typeof(EntityDeletionHandler));
            container.Register(typeof(IEntityListByIdsProvider<>), typeof(SimpleEntityListByIdsProvider<>));
            container.Register(typeof(ILiteEntityListByIdsProvider<>), typeof(SimpleILiteEntityListByIdsProvider<>));
            container.Register(typeof(IEntityBySystemNameProvider<>), typeof(SimpleEntityBySystemNameProvider<>));
            container.Register(typeof(IEntityConditionCheckManager<>), typeof(EntityConditionCheckManager<>));
            container.Register(typeof(IEntityWithSystemNameConditionCheckManager<>), typeof(EntityWithSystemNameConditionCheckManager<>));
            container.Register(typeof(IDomainEntityPropertySetter<>), typeof(DomainEntityPropertySetter<>));

            container.Register<IOrderStrategy, SimpleOrderStrategy>();
            container.Register<ISystemNameUniqueProvider, SystemNameUniqueProvider>();

            // Tenant security deployment defaults to no-op implementations in this module.
            container.Register<ITenantSecurityDeployer, NoOpTenantSecurityDeployer>();
            container.Register<ITenantSecurityDeploymentFacade, NoOpTenantSecurityDeploymentFacade>();

            container.Register(typeof(IUniqueProvider<>), typeof(UniqueProvider<>));

            container.Register(typeof(ICommandHandler<>), typeof(CommandHandler<>));
            container.Register(typeof(IDomainEntityDeleteProcessor<>), typeof(DomainEntityDeleteProcessor<>));
            container.Register(typeof(IMarkAsDeletedProcessor<>), typeof(MarkAsDeletedProcessor<>));
            container.Register(typeof(IScrambleEntityProcessor<>), typeof(ScrambleEntityProcessor<>));
            // The TimeService is constructed once, here at registration time, and that same
            // instance is handed out on every resolve.
            container.RegisterInstance<ITimeService>(new TimeService());
            container.Register<ITaskQueue, TaskQueue>();
            container.Register<ISchemaNamingService, SchemaNamingService>();
            // A singleton, so the bus that AppContext resolves after building the container is the
            // one every other component receives.
            container.RegisterSingleton<IEventBus, EventBus.EventBus>();

            container.Register<IMetadataPackageProvider, EmptyMetadataPackageProvider>();
            container.Register<IDbScopeContext, DbScopeContext>();
            container.Register(typeof(IRequestHandler<>), typeof(RequestHandler<>));

            container.Register<IMaximumOrderProvider, SimpleMaximumOrderProvider>();
            container.Register<IMaximumIdProvider, SimpleMaximumIdProvider>();
            container.Register<IBatchService, BatchService>();
            // The holder is a singleton, and the factory below resolves IDatabaseSettingsProvider
            // through it, so both interfaces reach the same DefaultDatabaseSettingsProvider
            // instance.
            container.RegisterSingleton<IDatabaseSettingsHolder, DefaultDatabaseSettingsProvider>();
            // The lambda's container parameter shadows the registry. It is the object the factory
            // receives when it runs, not the registry being filled here.
            container.RegisterFactory<IDatabaseSettingsProvider>(container =>
                container.Resolve<IDatabaseSettingsHolder>());
            container.Register<ICommandSequenceRunner, CommandSequenceRunner>();
            // These factories read the ambient Current value at each resolve, so the result
            // depends on the context active at that moment, not at registration.
            container.RegisterFactory<IDatabaseContext>(_ => DatabaseContext.Current);
            container.RegisterFactory<ITokenContext>(_ => TokenContext.Current);
            container.RegisterFactory<IOperationContext>(_ => OperationContext.Current);
            container.RegisterSingleton<IOperationContextAccessor, OperationContextAccessor>();
            // RegisterMultiple adds each command under IRuntimeCommand instead of giving the
            // service a single implementation, so both commands are registered for it.
            container.RegisterMultiple<IRuntimeCommand, ClearConsoleRuntimeCommand>();
            container.RegisterMultiple<IRuntimeCommand, DebugCrashRuntimeCommand>();
            container.Register<ITenantDbSettingsStorage, TenantDbSettingsStorage>();
            // Read-only consumers are served through the full ITenantDbSettingsStorage
            // registration, so both interfaces resolve to TenantDbSettingsStorage.
            container.RegisterFactory<ITenantDbSettingsReadStorage>(container =>
                container.Resolve<ITenantDbSettingsStorage>());
            container.Register<IHashService, HashService>();
            container.Register<ICurrentUserContext, CurrentUserContext>();
            container.Register<IModificationInfoFactory, ModificationInfoFactory>();
            container.Register<IFileSystem, FileSystem>();
            container.RegisterSingleton<IHttpContentSerializerResolver, HttpContentSerializerResolver>();
            container.RegisterSingleton<IServiceClientFactory, WebClientFactory>();
            container.Register<IScrambleStrategy, GuidScrambleStrategy>();
            container.RegisterSingleton<IAsyncLocalCache, AsyncLocalCache>();
            // Registered by concrete class with no interface, so consumers must depend on
            // MemoryStreamManager itself. The same applies to EfAuditLoggerConfig.
            container.RegisterSingleton<MemoryStreamManager>();
            container.Register<ISuppressUpdatesTrackingScope, NoSuppressingUpdatesTrackingScope>();
            container.RegisterSingleton<EfAuditLoggerConfig>();
        }

        public override void Init(IAppContext context)
        {
            // Base initialisation runs first, before this module adds its own hook.
            base.Init(context);

            // TaskStarted is reached through the type, not an instance, so the handler covers
            // every TaskQueue. Each call to Init attaches one more subscription.
            TaskQueue.TaskStarted += BaseSessionScope.OnTaskStarted;

        }
    }
}
