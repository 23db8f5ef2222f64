// Example: analytics over the Segment stand-in, which writes each call it gets to the console.
using System;
using System.Collections.Generic;
using Elvizo.Analytics;

var analytics = new SegmentAnalytics(message => Console.WriteLine($"segment: {message}"));
analytics.Initialize("WRITE_KEY", Guid.NewGuid().ToString(), null);
await analytics.Screen("LanguageGame.MainMenuScreen");
await analytics.Track("Begin Level", new Dictionary<string, object> { { "levelName", "Forest Path" } });
await analytics.Identity("player-42");
await analytics.Track("Complete Level", new Dictionary<string, object> { { "levelName", "Forest Path" }, { "stars", 3 } });
