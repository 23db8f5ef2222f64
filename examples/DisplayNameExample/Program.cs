// Example: the display-name service over the PlayFab stand-in (players kept in memory).
using System;
using PlayFabBuddyLib;
using PlayFabBuddyLib.Auth;
using PlayFabBuddyLib.DisplayName;

var client = new PlayFabClient();
var auth = new PlayFabAuthService(client);
// The client rejects name changes while no player is signed in, so sign-in comes first.
await auth.Authenticate();
Console.WriteLine($"signed in as {auth.PlayFabId}");

var names = new PlayFabDisplayNameService(client, auth);
names.OnDisplayNameChange += name => Console.WriteLine($"display name changed to \"{name}\"");
// SetDisplayName returns an error string, printed empty on success. This 12-character name passes
// the 3 to 25 check, but the empty name below fails it.
Console.WriteLine($"set \"Sir Lancelot\": error \"{await names.SetDisplayName("Sir Lancelot")}\"");
Console.WriteLine($"read back: \"{await names.GetDisplayName()}\"");
Console.WriteLine($"set \"\": error \"{await names.SetDisplayName("")}\"");
