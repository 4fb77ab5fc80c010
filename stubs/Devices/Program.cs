// Stand-ins for the point of sale's devices (not on this machine): network printers on raw TCP and a Worldline card terminal.
// Start: dotnet run --project stubs/Devices (terminal on http://127.0.0.1:8080, printer on 127.0.0.1:9100)
Qualara.Stubs.Devices.DevicesApp.Build(args).Run();
