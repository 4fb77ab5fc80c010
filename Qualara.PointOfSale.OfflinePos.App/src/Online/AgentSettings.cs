/*
 * Keeps the till's card terminal, print-after-sale and cash register choices in the back end's
 * settings service, and brings the terminal and printing choices back the first time a profile is
 * set while online. SyncAsync is the entry point: it restores once, then calls the three save
 * methods. SetAsync and GetAsync each make one settings API call through the register session. The
 * outbox settings hold the workstation and profile ids and the restored marker, and LastError
 * keeps the last caught failure message.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Persists the till's setup choices to the back end, and restores them from there once,
/// the first time the till is online.
/// </summary>
public sealed class AgentSettings
{
    private const string Worldline = "Worldline";
    private const string PosCashRegister = "PosCashRegister";
    private const string PosAgentApp = "PosAgentApp";
    /// <summary>
    /// Outbox key whose presence, with any value, stops the restore from running again.
    /// </summary>
    private const string RestoredKey = "agent_settings_restored";

    private readonly RegisterAccess access;
    private readonly Outbox outbox;
    private readonly CardTerminal terminal;
    private readonly ReceiptPrinter receipt;
    private readonly DeviceIdentity identity;
    private readonly TimeProvider time;

    public AgentSettings( RegisterAccess access, Outbox outbox, CardTerminal terminal, ReceiptPrinter receipt, DeviceIdentity identity, TimeProvider time )
    {
       this.access = access;
       this.outbox = outbox;
       this.terminal = terminal;
       this.receipt = receipt;
       this.identity = identity;
       this.time = time;
    }

    /// <summary>Why the last failed settings call failed, or null if none has.</summary>
    public string? LastError { get; private set; }

    /// <summary>The installer's station, or null while nothing is installed.</summary>
    private LevelId? Workstation =>
        int.TryParse( outbox.GetSetting( "agent_workstation_id" ), out var id )
            ? new LevelId { Id = id, TypeSystemName = "PosAgentWorkstation" }
            : null;

    /// <summary>The installer's profile, or null while none is set.</summary>
    private LevelId? Profile =>
        int.TryParse( outbox.GetSetting( "agent_profile_id" ), out var id )
            ? new LevelId { Id = id, TypeSystemName = "PosAgentProfile" }
            : null;

    /// <summary>
    /// Does nothing without a workstation id. SetAsync failures are not caught here and reach the
    /// caller, which SyncAsync catches.
    /// </summary>
    public async Task SaveTerminalAsync( )
    {
       if ( Workstation is not { } level ) return;

       // A null integration id counts as 0, so the terminal is only written as configured when the
       // id is positive.
       var configured = terminal.IsConfigured && ( terminal.IntegrationId ?? 0 ) > 0;
       // The enabled flag is always sent, but the details below only when configured, so turning
       // the terminal off leaves the earlier details stored.
       await SetAsync( Worldline, "WorldlineIsEnabled", level, new SetBoolSettingValueModelUpdate { Value = configured } );

       if ( configured )
       {
          await SetAsync( Worldline, "WorldlineIntegrationId", level, new SetIntSettingValueModelUpdate { Value = terminal.IntegrationId } );
          await SetAsync( Worldline, "WorldlineTerminalIpAddress", level, new SetStringSettingValueModelUpdate { Value = terminal.Address } );
          await SetAsync( Worldline, "WorldlineIsApiVersion2Enabled", level, new SetBoolSettingValueModelUpdate { Value = terminal.IsApiVersion2 } );
       }
    }

    /// <summary>
    /// Stored at workstation level, unlike the cash register, which goes to the profile.
    /// </summary>
    public async Task SavePrintAfterSaleAsync( )
    {
       if ( Workstation is not { } level ) return;
       await SetAsync( PosCashRegister, "PrintReceiptByDefault", level,
          new SetBoolSettingValueModelUpdate { Value = receipt.PrintAfterSale } );
    }

    /// <summary>
    /// Writes this till's cash register to the installer's profile.
    /// </summary>
    public async Task SaveCashRegisterAsync( )
    {
       // Needs both a profile and a cash register id; otherwise it returns without writing or
       // setting LastError.
       if ( Profile is not { } level || identity.CashRegisterId is not { } id ) return;

       try
       {
          await SetAsync( PosAgentApp, "PosCashRegisterId", level, new SetIntSettingValueModelUpdate { Value = id } );
       }
       catch ( MisaviaCallException ex )
       {
          LastError = ex.Message;
       }
    }

    /// <summary>
    /// Restores the stored choices the first time this till reaches the back end while online,
    /// then writes the till's current choices back.
    /// </summary>
    public async Task SyncAsync( )
    {
       // Read once into a local because the property re-parses the outbox setting on every access.
       var level = Profile;
       // With no profile or while offline, the whole sync is skipped, saves included.
       if ( level is null || !access.IsOnline ) return;

       try
       {
          if ( outbox.GetSetting( RestoredKey ) is null )
          {
             var settings = await GetAsync( Worldline, level,
                "WorldlineIsEnabled", "WorldlineIntegrationId", "WorldlineTerminalIpAddress", "WorldlineIsApiVersion2Enabled" );

             // The terminal is applied only when its integration can still be found.
             if ( !terminal.IsConfigured &&
                  settings.GetValueOrDefault( "WorldlineIsEnabled" )?.BoolValue == true &&
                  settings.GetValueOrDefault( "WorldlineIntegrationId" )?.IntValue is int integrationId &&
                  settings.GetValueOrDefault( "WorldlineTerminalIpAddress" )?.StringValue is { Length: > 0 } address &&
                  ( await terminal.IntegrationsAsync() ).FirstOrDefault( it => it.Id == integrationId ) is { } integration )
             {
                // API version 2 defaults to off when the stored value is missing.
                await terminal.ConfigureAsync( address, integration, settings.GetValueOrDefault( "WorldlineIsApiVersion2Enabled" )?.BoolValue ?? false );
             }

             var printing = await GetAsync( PosCashRegister, level, "PrintReceiptByDefault" );
             // Printing is restored only while the outbox has no "printer_auto" setting and the
             // server holds a value.
             if ( outbox.GetSetting( "printer_auto" ) is null &&
                  printing.GetValueOrDefault( "PrintReceiptByDefault" )?.BoolValue is { } print )
             {
                receipt.PrintAfterSale = print;
             }

             // Written only after both reads succeed; if either throws, the marker stays unset and
             // the restore is tried again on the next sync. The timestamp is stored, but only its
             // presence is checked.
             outbox.SetSetting( RestoredKey, time.GetLocalNow().ToString( "O" ) );
          }
       }
       catch ( MisaviaCallException ex )
       {
          // Caught so the saves below still run after a failed restore.
          LastError = ex.Message;
       }

       await SaveCashRegisterAsync();

       // Each save has its own try, so a failure in one does not stop the other; LastError ends up
       // with the later message. Running after the restore writes any restored values back.
       foreach ( var save in new Func<Task>[] { SaveTerminalAsync, SavePrintAfterSaleAsync } )
       {
          try
          {
             await save();
          }
          catch ( MisaviaCallException ex )
          {
             LastError = ex.Message;
          }
       }
    }

    private async Task SetAsync( string category, string setting, LevelId level, Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingValueEntity> value )
    {
       await access.Session.CallAsync( async clients =>
       {
          ( await clients.Resolve<ISettingsApiServiceAsyncClient>().SetSettingValueAsync( new SetSettingValueCommand
          {
             CategorySystemName = category,
             SettingSystemName = setting,
             LevelId = level,
             ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingValueEntity>> { value }
          } ) ).EnsureSuccess();
          // The value only gives CallAsync a result; the call's outcome comes from EnsureSuccess.
          return true;
       }, caller: "SetAsync" );
    }

    /// <summary>
    /// Returns the values keyed by system name. A setting absent from the response has no key,
    /// which is why callers use GetValueOrDefault.
    /// </summary>
    private async Task<Dictionary<string, SettingValue>> GetAsync( string category, LevelId level, params string[] settings )
    {
       return await access.Session.CallAsync( async clients =>
       {
          var values = ( await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesAsync( new GetSettingValuesRequest
          {
             CategorySystemName = category,
             LevelId = level,
             SettingSystemNames = settings.ToList()
          } ) ).UnwrapValue();

          // Grouping keeps the first value per name, so a repeated name does not make ToDictionary
          // throw.
          return values.GroupBy( it => it.SystemName ).ToDictionary( it => it.Key, it => it.First() );
       }, caller: "GetAsync" );
    }
}
