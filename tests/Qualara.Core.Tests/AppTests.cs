/*
 * Tests services resolved from the application that the "app" collection fixture starts once:
 * module registrations, the service client factory, the event bus, the task queue, timers,
 * logging, hashing, files, schema naming and push messages. Every test resolves through the
 * fixture's one container, so all tests in the collection share its registrations. Log assertions
 * read the fixture's in-memory lines, which also hold output from the other tests in the
 * collection. Waits use bounded timeouts, so a missing delivery fails the test instead of hanging
 * it.
 */
using System.Collections.Concurrent;
using Qualara.Core.App.Builder.ServiceRegistration;
using Qualara.Core.Client;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Data.Schema;
using Qualara.Core.EventBus;
using Qualara.Core.Hashing;
using Qualara.Core.MemoryManagement;
using Qualara.Core.Monitoring;
using Qualara.Core.Contract.Api.Push;
using Qualara.Core.Push;
using Qualara.Core.RuntimeCommands;
using Qualara.Core.Tasks;
using Qualara.Core.Upload;

namespace Qualara.Core.Tests;

/// <summary>Jobs reached through the container of the started application.</summary>
[Collection("app")]
public sealed class AppTests(AppFixture app)
{
    /// <summary>
    /// Every resolution goes through the container built by the fixture, so registrations made by
    /// TestRegistrar and TestModuleInit are visible here.
    /// </summary>
    private T Resolve<T>() => app.Container.Resolve<T>();

    [Fact]
    public void Modules_register_their_components_and_services()
    {
        // Greeter is registered only by TestRegistrar, so this shows the module loader picked up
        // the registrar in this assembly.
        Assert.Equal("hello", Resolve<IGreeter>().Greet());
        // The bus from the container must be the very instance the application context exposes.
        Assert.Same(Resolve<IEventBus>(), app.App.Context.EventBus);
        // The operation is listed as GetAnswer, the method name GetAnswerAsync without its Async
        // suffix, and it does not require authorization, matching BooleanOption.False on the
        // interface attribute.
        Assert.Contains(Resolve<IServiceOperationsRegistry>().GetServiceOperations(),
            op => op.ServiceType == typeof(ITestApiService) && op.OperationName == "GetAnswer" && !op.RequiresAuthorization);
        // Both the set and the order of runtime commands are compared, so registering any further
        // command makes this sequence differ.
        Assert.Equal(
            [typeof(ClearConsoleRuntimeCommand), typeof(DebugCrashRuntimeCommand)],
            app.Container.ResolveMultiple<IRuntimeCommand>().Select(c => c.GetType()));
    }

    [Fact]
    public void Service_client_factory_initialises_the_registered_web_client()
    {
        // The address is never contacted, because TestApiService answers without any network call.
        var configuration = new WebClientConfiguration { BaseAddress = "http://127.0.0.1:1/" };

        // The factory goes through the registered IWebClient<ITestApiService>, which is
        // TestWebClient; the cast holds because TestWebClient.Service builds a TestApiService.
        var client = (TestApiService)Resolve<IServiceClientFactory>().Create<ITestApiService>(configuration);

        // Same reference: the factory hands the caller's configuration object to Init, which
        // stores it without replacing it.
        Assert.Same(configuration, client.Configuration);
    }

    /// <summary>
    /// Ping is left unsealed so that LoudPing can derive from it, while the listener below
    /// subscribes to the base type.
    /// </summary>
    public class Ping : Event { public int N { get; init; } }
    public sealed class LoudPing : Ping;

    [Fact]
    public async Task Event_bus_delivers_in_the_background_also_to_base_event_listeners()
    {
        var bus = Resolve<IEventBus>();
        // RunContinuationsAsynchronously keeps the awaiting test from resuming inside SetResult on
        // the bus's background thread.
        var got = new TaskCompletionSource<Ping>(TaskCreationOptions.RunContinuationsAsynchronously);
        bus.SubscribeToEvent(new GenericEventListener<Ping>(got.SetResult, "k"));

        // The event is raised as LoudPing, so its arrival at the Ping listener shows that dispatch
        // reaches listeners of base event types.
        bus.RaiseEventInBackground(new LoudPing { N = 7 });

        // N = 7 confirms that the raised object's own data arrived; the wait gives up after five
        // seconds.
        Assert.Equal(7, (await got.Task.WaitAsync(TimeSpan.FromSeconds(5))).N);
    }

    public interface IPinged : IEvent { }
    public sealed class Pinged : Event, IPinged;

    [Fact]
    public void Event_bus_raises_an_event_held_as_its_interface()
    {
        var bus = Resolve<IEventBus>();
        IPinged got = null;
        bus.SubscribeToEvent(new GenericEventListener<IPinged>(e => got = e, "i"));
        // The variable is typed as the interface, so the value passed to RaiseEvent has IPinged,
        // not Pinged, as its compile-time type.
        IPinged ping = new Pinged();

#pragma warning disable CS0612
        bus.RaiseEvent(ping);
#pragma warning restore CS0612

        Assert.Same(ping, got);
    }

    public sealed class Bad : Event;

    [Fact]
    public void Event_bus_runs_every_listener_and_reports_all_failures()
    {
        var bus = Resolve<IEventBus>();
        var ran = 0;
        // Both listeners throw, and the shared counter shows whether the second still runs after
        // the first has failed.
        bus.SubscribeToEvent(new GenericEventListener<Bad>(_ => { ran++; throw new InvalidOperationException("one"); }, 1));
        bus.SubscribeToEvent(new GenericEventListener<Bad>(_ => { ran++; throw new InvalidOperationException("two"); }, 2));

#pragma warning disable CS0612
        // All listener failures come back as one exception, which is checked by its type name.
        var error = Assert.ThrowsAny<Exception>(() => bus.RaiseEvent(new Bad()));
        Assert.Equal("EventSubscribersException", error.GetType().Name);
#pragma warning restore CS0612

        // A count of 2 means the first failure did not stop dispatch, and "two" in the text means
        // the second listener's failure is reported too, not only the first.
        Assert.Equal(2, ran);
        Assert.Contains("two", error.ToString());
    }

    [Fact]
    public async Task Task_queue_runs_work_and_retries_until_success()
    {
        var queue = Resolve<ITaskQueue>();
        // QueueAsync hands back the value that the queued delegate returns.
        Assert.Equal(5, await queue.QueueAsync(() => 5));

        var attempts = 0;
        // A false return counts as a failed attempt: the first call gives false and the second
        // gives true, so the retry loop stops after exactly two calls, within the three allowed.
        queue.RunWithRetries(RetryOptions.WithActionName("flaky").WithMaxRetries(3).FirstTimeout(0), () => ++attempts == 2);
        Assert.Equal(2, attempts);

        // When every attempt throws, the retries end in OperationFailedException, with the thrown
        // exception available as InnerException.
        var failed = Assert.Throws<OperationFailedException>(() =>
            queue.RunWithRetries(RetryOptions.WithActionName("broken").WithMaxRetries(2).FirstTimeout(0),
                () => throw new InvalidOperationException("down")));
        Assert.Equal("down", failed.InnerException!.Message);
    }

    [Fact]
    public async Task Task_queue_long_running_work_reports_a_later_failure()
    {
        // The exception is thrown after Task.Yield, once the delegate has already returned its
        // task, and it must still surface from the await with its own type, not wrapped.
        var failure = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            Resolve<ITaskQueue>().RunLongRunningAsync(async () => { await Task.Yield(); throw new InvalidOperationException("late"); }));
        Assert.Equal("late", failure.Message);
    }

    [Fact]
    public async Task Timers_tick_until_stopped()
    {
        // The using statement disposes the timer even when an assertion fails.
        using var timer = Resolve<ITimerService>();
        var ticks = new SemaphoreSlim(0);
        // Config and the Tick handler are both set before Start, so no tick can fire without being
        // counted.
        timer.Config = new TimerConfig(20);
        timer.Tick += (_, _) => ticks.Release();
        timer.Start();
        Assert.True(await ticks.WaitAsync(TimeSpan.FromSeconds(5)));
        // A second release proves the timer repeats instead of firing only once.
        Assert.True(await ticks.WaitAsync(TimeSpan.FromSeconds(5)));
        timer.Stop();

        var tickTimer = Resolve<INonOverlappingTickTimer>();
        var calls = 0;
        // The handler releases the semaphore before it throws, so the failing first tick is still
        // counted.
        tickTimer.Tick += (_, _) => { ticks.Release(); if (++calls == 1) throw new InvalidOperationException("tick failed"); };
        // Start returns true when it starts the timer and false when the timer is already running.
        Assert.True(tickTimer.Start(10));
        Assert.False(tickTimer.Start(10));
        Assert.True(await ticks.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.True(await ticks.WaitAsync(TimeSpan.FromSeconds(5)), "a failing tick must not stop the timer");
        tickTimer.Dispose();
        // After Dispose, Start throws instead of returning false.
        Assert.Throws<ObjectDisposedException>(() => tickTimer.Start(10));
    }

    [Fact]
    public async Task Monitoring_log_writes_the_event_as_json_with_the_service_identity()
    {
        Resolve<IMonitoringLog>().Log(new MonitoringEventBuilder(MonitoringEventKind.ServiceCallEnded)
            .AddQualifiedMethodName("Shop.GetPrice")
            .AddTotalDurationMs(12)
            .Build());

        // The line may be written after Log returns, so the loop polls the captured lines up to
        // 100 times at 50 ms intervals, about five seconds in all.
        for (var i = 0; i < 100 && !app.Logged("\"qualified_method_name\":\"Shop.GetPrice\""); i++) await Task.Delay(50);
        // Single requires exactly one matching line across the whole log shared by the collection.
        var line = app.Log.Lines.Single(l => l.Contains("Shop.GetPrice"));
        // The fixture's layout renders logger|level|message, so this line came from
        // MonitoringLogger at Trace level.
        Assert.StartsWith("MonitoringLogger|Trace|", line);
        // The service name comes from ServiceDescriptor("tests"), which TestModuleInit registered.
        Assert.Contains("\"service_name\":\"tests\"", line);
        Assert.Contains("\"total_duration_ms\":12", line);

        var builder = new MonitoringEventBuilder(MonitoringEventKind.ServiceCallEnded).AddQualifiedMethodName("a");
        // Each field may be added only once, and adding a second method name throws.
        Assert.Throws<ArgumentException>(() => builder.AddQualifiedMethodName("b"));
    }

    [Fact]
    public void NLog_logger_names_the_log_after_its_type_and_routes_reduced_info()
    {
        // The logger resolved for ILog<AppTests> is named after the full name of its type
        // argument.
        var log = Resolve<ILog<AppTests>>();
        log.Info("plain info");
        // With Reduced behaviour, the message goes to FrequentCallLogger at Trace instead of to
        // the type's logger at Info.
        log.Info("frequent info", LoggingBehaviour.Reduced);

        Assert.True(app.Logged("Qualara.Core.Tests.AppTests|Info|plain info"));
        Assert.True(app.Logged("FrequentCallLogger|Trace|frequent info"));
    }

    [Fact]
    public void Hash_service_hashes_and_verifies_secrets()
    {
        var hashing = Resolve<IHashService>();
        // For a given input, Hash returns a fixed uppercase hexadecimal string.
        Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", hashing.Hash("abc"));

        var stored = hashing.HashSecurityString("s3cret");
        // The two hashes of the same secret differ, yet each one verifies, so every call adds its
        // own random element.
        Assert.NotEqual(stored, hashing.HashSecurityString("s3cret"));
        Assert.True(hashing.VerifyHashedSecurityString(stored, "s3cret"));
        // Verification is case-sensitive, and a stored value that is not a hash gives false rather
        // than an exception.
        Assert.False(hashing.VerifyHashedSecurityString(stored, "S3cret"));
        Assert.False(hashing.VerifyHashedSecurityString("not a hash", "s3cret"));
    }

    [Fact]
    public void Files_and_memory_streams()
    {
        var fs = Resolve<IFileSystem>();
        // A fresh GUID in the directory name keeps repeated or parallel runs apart, and the
        // finally block removes the directory.
        var dir = fs.PathCombine(Path.GetTempPath(), "qualara-core-" + Guid.NewGuid());
        fs.DirectoryCreate(dir);
        try
        {
            var target = fs.PathCombine(dir, "a.bin");
            new ServerByteArrayFileRepresentation { Bytes = [1, 2, 3] }.Store(fs, target);
            // Storing the file-name representation moves its source: afterwards a.bin is gone and
            // b.bin holds the 3 bytes.
            new ServerFileNameFileRepresentation { FileName = target }.Store(fs, fs.PathCombine(dir, "b.bin"));

            Assert.False(fs.FileExists(target));
            Assert.Equal(["b.bin"], fs.GetDirectoryFiles(dir).Select(fs.PathGetFileName));
            Assert.Equal(3, fs.GetFileSize(fs.PathCombine(dir, "b.bin")));
        }
        finally
        {
            // b.bin is still in the directory at this point, so this call has to remove a
            // non-empty directory.
            fs.DirectoryDelete(dir);
        }

        // ReadToEnd starts at the current position, so the stream must come back positioned at 0,
        // and the non-ASCII text survives StreamReader's default UTF-8 decoding.
        using var stream = Resolve<MemoryStreamManager>().GetStream("æøå text");
        Assert.Equal("æøå text", new StreamReader(stream).ReadToEnd());
    }

    [Fact]
    public void Schema_names_follow_tenant_kind()
    {
        var naming = Resolve<ISchemaNamingService>();
        Assert.Equal("Tenant_5", naming.GetSchemaName(TenantDescriptor.Tenant("acme"), 5));
        Assert.Equal("Template_7", naming.GetSchemaName(TenantDescriptor.Template("base"), 7));
        // A tenant whose domain is dbo maps to the dbo schema whatever id is given, while other
        // tenants map to Tenant_ followed by the id.
        Assert.Equal("dbo", naming.GetSchemaName(TenantDescriptor.Tenant("dbo"), 1));

        // Parsing reverses the naming: Template_7 yields id 7 with kind Template, and an unknown
        // prefix is rejected with ArgumentException.
        var template = naming.GetTenantIdDescriptor("Template_7");
        Assert.Equal((7, TenantIdKind.Template), (template.Id, template.Kind));
        Assert.Throws<ArgumentException>(() => naming.GetTenantIdDescriptor("Other_7"));
    }

    public sealed class OrderChanged : PushMessagePayload
    {
        public string Body { get; init; }
        /// <summary>
        /// The message type comes from this override, and Body ends up inside MessageData as
        /// serialized text.
        /// </summary>
        protected override string GetMessageType() => "order-changed";
    }

    [Fact]
    public void Push_messages_carry_the_serialized_payload_and_refuse_oversized_ones()
    {
        var factory = Resolve<PushMessageFactory>();

        var message = factory.Create(new OrderChanged { Body = "x" });
        Assert.Equal("order-changed", message.MessageType);
        Assert.Contains("\"x\"", message.MessageData);

        // A body of 2,100,000 characters is larger than the factory accepts, so Create throws.
        Assert.Throws<ArgumentException>(() => factory.Create(new OrderChanged { Body = new string('x', 2_100_000) }));
    }
}
