/*
 * Runs the plug-in under xUnit, one class instance per test: the constructor installs the static
 * game objects, registers possible event 0 and calls Awake. Each test then steps frames through
 * Frame and compares the chat lines posted. Frame sets the active list, clears the captured output
 * and calls Update, so each result holds only that frame's lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jotunn.Managers;
using NoMapHints;
using UnityEngine;
using Xunit;

// The plug-in keeps static state, and chat is read from standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NoMapHints.Tests
{
    /// <summary>
    /// Drives the plug-in as the loader and the game do: stand-ins set up, Awake once, Update a
    /// frame, chat lines read from standard output.
    /// </summary>
    public sealed class PluginTests : IDisposable
    {
        private readonly TextWriter stdout = Console.Out;
        private readonly StringWriter chat = new StringWriter();
        private readonly PersistentEventSystem eventSystem = new PersistentEventSystem();
        private readonly Plugin plugin = new Plugin();

        public PluginTests()
        {
            Console.SetOut(chat);
            Localization.instance = new Localization("English");
            Chat.instance = new Chat();
            PersistentEventSystem.instance = eventSystem;
            // At index 0, so a source id of 0 in Frame means this invasion, which has no map
            // token.
            eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = "JotunInvasion" });
            plugin.SendMessage("Awake");
        }

        public void Dispose()
        {
            // An empty frame ends every event, so the next test starts with none known.
            Frame();
            Console.SetOut(stdout);
        }

        /// <summary>Makes exactly these (id, source, x, z) events active, runs one frame and returns the lines posted.</summary>
        private string[] Frame(params (int id, int source, float x, float z)[] events)
        {
            // The whole list is replaced, so an event left out of the arguments has ended for this
            // frame.
            eventSystem.m_activePersistentEvents.list = events
                .Select(e => new PersistentEventSystem.ActivePersistentEvent { eventId = e.id, sourceEventId = e.source, position = new Vector3(e.x, 0, e.z) })
                .ToList();
            chat.GetStringBuilder().Clear();
            plugin.SendMessage("Update");
            // Dropping empty entries turns a silent frame into an empty array, which Assert.Empty
            // expects.
            return chat.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void NewInvasionIsAnnouncedOnce()
        {
            Assert.Equal(new[] { "Invasion: North East from map center" }, Frame((1, 0, 100, 100)));
            Assert.Empty(Frame((1, 0, 100, 100)));
        }

        [Fact]
        public void OnlyJotunInvasionsAreAnnounced()
        {
            // These become sources 1 to 3; sources 4 and -1 below point past the list and must
            // post nothing rather than throw.
            eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = "army_eikthyr", mapTokenString = "$event_army_eikthyr" });
            eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = "Jotun_Invasion" });
            eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = "siege", mapTokenString = "$JOTUN - invasion" });

            var lines = Frame((1, 1, 0, 100), (2, 2, 0, 100), (3, 3, 0, 100), (4, 4, 0, 100), (5, -1, 0, 100));

            // Source 3's token has no translation, so Localize returns it unchanged, dollar sign
            // included; source 2 has no token and gets the plain label.
            Assert.Equal(new[] { "Invasion: North from map center", "$JOTUN - invasion: North from map center" }, lines);
        }

        [Fact]
        public void DirectionHasSixteenPoints()
        {
            // x 10, z 24 lies about 22.6° from north toward east, within 11.25° of the 22.5°
            // point, hence North North East.
            Assert.Equal(new[] { "Invasion: North North East from map center" }, Frame((1, 0, 10, 24)));
            // About 350°, which rounds to the seventeenth sector and wraps to North.
            Assert.Equal(new[] { "Invasion: North from map center" }, Frame((2, 0, -17, 100)));
        }

        [Fact]
        public void EndedInvasionIsAnnouncedAgainWhenItReturns()
        {
            Assert.Single(Frame((1, 0, 0, 100)));
            Assert.Empty(Frame());
            Assert.Single(Frame((1, 0, 0, 100)));
        }

        [Fact]
        public void HintIsInTheSelectedLanguage()
        {
            // The table lives in the static LocalizationManager, so this German entry stays
            // registered for later tests.
            LocalizationManager.Instance.GetLocalization().AddTranslation("German", new Dictionary<string, string> { { "enemy_jotun", "Jotunen-Invasion" } });
            eventSystem.m_possibleEvents.Add(new PersistentEventSystem.PersistentEvent { internalName = "JotunInvasion", mapTokenString = "$enemy_jotun" });
            Localization.instance = new Localization("German");
            Assert.Equal(new[] { "Jotunen-Invasion: Nord Ost vom Kartenmittelpunkt" }, Frame((1, 1, 100, 100)));

            Localization.instance = new Localization("Chinese");
            // Event 1 is left out and ends; event 2, from source 0 without a token, is expected
            // wholly in Chinese.
            Assert.Equal(new[] { "入侵事件：从地图中心向北北东" }, Frame((2, 0, 10, 24)));
        }

        [Fact]
        public void DisabledSettingPostsNothing()
        {
            var path = Path.Combine("BepInEx", "config", Plugin.PluginGuid + ".cfg");
            File.WriteAllText(path, "[General]\nEnabled = false\n");
            try
            {
                plugin.SendMessage("Awake");
                Assert.Empty(Frame((1, 0, 0, 100)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HintWaitsForChat()
        {
            Chat.instance = null;
            // Nothing can be posted without chat, and the next frame shows the event was not
            // counted as announced meanwhile.
            Assert.Empty(Frame((1, 0, 0, 100)));
            Chat.instance = new Chat();
            Assert.Single(Frame((1, 0, 0, 100)));
        }
    }
}
