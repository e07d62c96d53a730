/*
 * Watches the game's persistent event list every frame and posts one chat line for each newly seen
 * Jotun invasion, naming the compass direction in which it lies from the world origin. Tick checks
 * the config flag and the event system singleton, then RefreshActiveInvasions rebuilds the list of
 * matching events, announces those whose ids are not yet in KnownEvents, and drops ids that are no
 * longer active. GetDirectionWords builds the direction text from sixteen localized compass
 * patterns, and GetLocalizedEventName supplies the event name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NoMapHints
{
    internal static class InvasionHint
    {
        private const string JotunInvasionName = "jotun invasion";

        /// <summary>
        /// Indexed by the values stored in CompassPoints: 0 north, 1 east, 2 south, 3 west.
        /// </summary>
        private static readonly string[] LetterTokens =
        {
            "$nomaphints_dir_n",
            "$nomaphints_dir_e",
            "$nomaphints_dir_s",
            "$nomaphints_dir_w"
        };

        /// <summary>
        /// Sixteen 22.5-degree sectors running clockwise from north; entry i lists the LetterTokens
        /// indices to join, so index 1 gives north, north, east and index 2 gives north, east.
        /// </summary>
        private static readonly int[][] CompassPoints =
        {
            new int[] { 0 },
            new[] { 0, 0, 1 },
            new[] { 0, 1 },
            new[] { 1, 0, 1 },
            new[] { 1 },
            new[] { 1, 2, 1 },
            new[] { 2, 1 },
            new[] { 2, 2, 1 },
            new[] { 2 },
            new[] { 2, 2, 3 },
            new[] { 2, 3 },
            new[] { 3, 2, 3 },
            new[] { 3 },
            new[] { 3, 0, 3 },
            new[] { 0, 3 },
            new[] { 0, 0, 3 }
        };

        /// <summary>
        /// Holds the ids already announced that are still active; an id is removed once its event
        /// leaves the active list, so if that id shows up again later it is announced again.
        /// </summary>
        private static readonly HashSet<int> KnownEvents = new HashSet<int>();
        /// <summary>
        /// Rebuilt on every refresh and used only to find which KnownEvents ids have expired.
        /// </summary>
        private static readonly List<PersistentEventSystem.ActivePersistentEvent> ActiveInvasions = new List<PersistentEventSystem.ActivePersistentEvent>();

        internal static void Tick()
        {
            if (!Plugin.Enabled.Value)
            {
                return;
            }

            var eventSystem = PersistentEventSystem.instance;
            if (eventSystem == null || eventSystem.m_activePersistentEvents == null)
            {
                return;
            }

            RefreshActiveInvasions(eventSystem);
        }

        private static void RefreshActiveInvasions(PersistentEventSystem eventSystem)
        {
            ActiveInvasions.Clear();

            var activeEvents = eventSystem.m_activePersistentEvents.list;
            if (activeEvents != null)
            {
                foreach (var activeEvent in activeEvents)
                {
                    // This bounds check guards the m_possibleEvents lookup here and in
                    // GetLocalizedEventName, which indexes the same list without checking.
                    if (activeEvent == null || activeEvent.sourceEventId < 0 || activeEvent.sourceEventId >= eventSystem.m_possibleEvents.Count)
                    {
                        continue;
                    }

                    var source = eventSystem.m_possibleEvents[activeEvent.sourceEventId];
                    if (source == null || !IsJotunInvasion(source))
                    {
                        continue;
                    }

                    ActiveInvasions.Add(activeEvent);

                    // When chat is not available yet, the id is not recorded, so the message goes
                    // out on a later tick once chat exists.
                    if (!KnownEvents.Contains(activeEvent.eventId) && Chat.instance != null)
                    {
                        string direction = GetDirectionWords(Vector3.zero, activeEvent.position);
                        string eventName = GetLocalizedEventName(eventSystem, activeEvent);
                        // The localized hint takes {0} for the event name and {1} for the
                        // direction, for example "Invasion: North East from map center" in
                        // English.
                        string message = string.Format(Localization.instance.Localize("$nomaphints_hint"), eventName, direction);
                        Chat.instance.AddString(message);
                        KnownEvents.Add(activeEvent.eventId);
                    }
                }
            }

            // If the active list was null, ActiveInvasions is empty at this point, so every known
            // id is dropped.
            var expired = new List<int>();
            foreach (var knownEventId in KnownEvents)
            {
                if (!ActiveInvasions.Exists(x => x.eventId == knownEventId))
                {
                    expired.Add(knownEventId);
                }
            }

            foreach (var eventId in expired)
            {
                KnownEvents.Remove(eventId);
            }
        }

        private static bool IsJotunInvasion(PersistentEventSystem.PersistentEvent source)
        {
            return ContainsJotunInvasion(source.internalName) || ContainsJotunInvasion(source.mapTokenString);
        }

        private static bool ContainsJotunInvasion(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Separators are stripped before the case-insensitive search, so "Jotun_Invasion" and
            // "jotun-invasion" both reduce to a match for "jotuninvasion".
            var normalized = value.Replace("_", "").Replace("-", "").Replace(" ", "");
            return normalized.IndexOf("jotuninvasion", System.StringComparison.OrdinalIgnoreCase) >= 0
                || string.Equals(normalized, JotunInvasionName.Replace(" ", ""), System.StringComparison.OrdinalIgnoreCase);
        }

        private static string GetLocalizedEventName(PersistentEventSystem eventSystem, PersistentEventSystem.ActivePersistentEvent activeEvent)
        {
            var source = eventSystem.m_possibleEvents[activeEvent.sourceEventId];
            if (!string.IsNullOrEmpty(source.mapTokenString))
            {
                return Localization.instance.Localize(source.mapTokenString);
            }

            return Localization.instance.Localize("$nomaphints_event_generic");
        }

        private static string GetDirectionWords(Vector3 from, Vector3 to)
        {
            var delta = to - from;
            // Atan2(x, z) gives the bearing clockwise from +z toward +x, so +z gives 0 and +x
            // gives 90; negative results are shifted into the 0 to 360 range.
            float angle = Mathf.Atan2(delta.x, delta.z) * Mathf.Rad2Deg;
            if (angle < 0)
            {
                angle += 360f;
            }

            // Rounding to the nearest sector and taking modulo 16 sends 350 degrees (15.56,
            // rounded to 16) back to index 0, north; a position at (100, 0, 100) gives 45 degrees
            // and index 2.
            int index = Mathf.RoundToInt(angle / 22.5f) % 16;

            var language = Localization.instance.GetSelectedLanguage();
            bool noSpaces = language == "Chinese" || language == "Japanese" || language == "Korean";
            string separator = noSpaces ? string.Empty : " ";

            var sb = new System.Text.StringBuilder();
            var pattern = CompassPoints[index];
            for (int i = 0; i < pattern.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(separator);
                }

                sb.Append(Localization.instance.Localize(LetterTokens[pattern[i]]));
            }

            return sb.ToString();
        }
    }
}
