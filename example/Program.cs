// The start: plays the loader's and the game's part for the plug-in. The first argument is the
// language (English when none); standard input holds one command a line:
//   event INTERNALNAME [MAPTOKEN]   adds a possible event (indexes from 0, in order)
//   frame [ID:SOURCE@X,Z ...]       makes exactly these events active and runs one frame
using System.Globalization;
using NoMapHints;
using UnityEngine;

Localization.instance = new Localization(args.Length > 0 ? args[0] : "English");
Chat.instance = new Chat();
var eventSystem = PersistentEventSystem.instance = new PersistentEventSystem();

var plugin = new Plugin();
plugin.SendMessage("Awake");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 1 && words[0] == "event")
    {
        var mapToken = words.Length > 2 ? words[2] : null;
        eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = words[1], mapTokenString = mapToken });
    }
    else if (words.Length > 0 && words[0] == "frame")
    {
        // An event missing from this frame has ended.
        var active = eventSystem.m_activePersistentEvents.list;
        active.Clear();
        foreach (var word in words.Skip(1))
        {
            var parts = word.Split(':', '@', ',');
            var x = float.Parse(parts[2], CultureInfo.InvariantCulture);
            var z = float.Parse(parts[3], CultureInfo.InvariantCulture);
            active.Add(new PersistentEventSystem.ActivePersistentEvent { eventId = int.Parse(parts[0]), sourceEventId = int.Parse(parts[1]), position = new Vector3(x, 0, z) });
        }

        plugin.SendMessage("Update");
    }
}
