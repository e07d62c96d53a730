// Stand-in for the game's own assembly: plain classes whose static instance fields the host sets,
// holding only what the plug-in reads.
using System;
using System.Collections.Generic;
using Jotunn.Managers;
using UnityEngine;

public class PersistentEventSystem
{
    public static PersistentEventSystem instance;

    public List<PersistentEvent> m_possibleEvents = new List<PersistentEvent>();
    public ActiveEventList m_activePersistentEvents = new ActiveEventList();

    public class PersistentEvent
    {
        public string internalName;
        public string mapTokenString;
    }

    public class ActivePersistentEvent
    {
        public int eventId;
        // Index into m_possibleEvents.
        public int sourceEventId;
        public Vector3 position;
    }

    public class ActiveEventList
    {
        public List<ActivePersistentEvent> list = new List<ActivePersistentEvent>();
    }
}

public class Chat
{
    public static Chat instance;

    // The chat window is standard output here.
    public void AddString(string text)
    {
        Console.WriteLine(text);
    }
}

public class Localization
{
    public static Localization instance;

    private readonly string language;

    public Localization(string language)
    {
        this.language = language;
    }

    public string GetSelectedLanguage()
    {
        return language;
    }

    /// <summary>
    /// Turns "$key" into the selected language's entry from the tables registered through Jotunn,
    /// else English's; anything else comes back unchanged.
    /// </summary>
    public string Localize(string text)
    {
        if (!text.StartsWith("$"))
        {
            return text;
        }

        var key = text.Substring(1);
        var tables = LocalizationManager.Instance.GetLocalization();
        return tables.TryTranslate(language, key, out var word) || tables.TryTranslate("English", key, out word) ? word : text;
    }
}
