// Plays the host that loads the plug-in: its arguments are the connection ids of the media that
// are present; it reads one command a line from standard input and prints what the plug-in does.
using System;
using Nokia.CareSuite.Connectivity;
using Nokia.CareSuite.DataPackages;
using Nokia.CareSuite.ProductAdaptation;

// Printed for any unknown command, and for a known command whose argument has the wrong shape.
const string Commands = "commands: start | connect ID | disconnect | package PATH | suppress on|off | state | dispose";

var connection = new SelectedWezenConnection();
var dataPackage = new DataPackage();
var wezen = new Wezen(connection, dataPackage);
// The command-line arguments are the present media; AttachDtlConnection treats any other id as
// absent.
wezen.SetConnectivity(new FuseConnectivity(args));
wezen.StateChanged += (sender, e) => Console.WriteLine("state changed: {0} -> {1}", Describe(e.OldState), Describe(e.NewState));

string line;
while ((line = Console.ReadLine()) != null)
{
    // A count of 2 keeps everything after the first word as one argument, so "package C:\My
    // Files\a.vpl" gives the path "C:\My Files\a.vpl".
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    // An empty line gives an empty command, which falls to default and prints the usage.
    string command = words.Length > 0 ? words[0] : string.Empty;
    string argument = words.Length > 1 ? words[1].Trim() : null;
    try
    {
        switch (command)
        {
            // Because of the when guards, "start now" or "connect" without an id reach default.
            case "start" when argument == null:
                wezen.Initialize();
                break;
            case "connect" when argument != null:
                // The plug-in is not called directly; the selected connection raises its change
                // event unless events are suppressed.
                connection.SetConnection(argument, true);
                break;
            case "disconnect" when argument == null:
                connection.SetConnection(null, false);
                break;
            case "package" when argument != null:
                dataPackage.SetCurrentDataPackage(argument);
                break;
            case "suppress" when argument == "on" || argument == "off":
                wezen.SuppressEvents(argument == "on");
                break;
            case "state" when argument == null:
                // Before start or after dispose GetState throws InvalidOperationException, which
                // the catch below prints.
                Console.WriteLine(
                    "state: {0}, connection: {1}, variant configuration: {2}",
                    Describe(wezen.GetState()),
                    wezen.GetConnection() != null ? "yes" : "none",
                    wezen.GetVariantConfiguration() != null ? "yes" : "none");
                break;
            case "dispose" when argument == null:
                wezen.Dispose();
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }
    catch (Exception ex)
    {
        // The loop goes on after any failing command, such as a connect to an absent medium.
        Console.WriteLine("error: {0}: {1}", ex.GetType().Name, ex.Message);
    }
}

// Reached when input ends; Dispose may already have run from the dispose command.
wezen.Dispose();

static string Describe(WezenState state)
{
    // A null id prints as "(none)".
    return string.Format("id {0}, connected {1}, ready {2}", state.ConnectionId ?? "(none)", state.IsProductConnected, state.IsReady);
}
