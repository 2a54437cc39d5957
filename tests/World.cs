/*
 * Starts the game for a test and plays it. Each World points PlayerPrefs at its own temporary
 * file, sets the UI culture, seeds randomness and resets the engine, runs any setup, then starts
 * the host and steps once. Taps and waits go through the host's touch runner, and screen texts
 * come from its list of visible lines. The culture, the environment variable and the engine are
 * shared by the whole process, which is why the assembly turns off parallel tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The game as host/ starts it, with its own PlayerPrefs file, played through the host's touch lines.
    public sealed class World : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "td-prefs-" + Guid.NewGuid() + ".json");
        readonly StringWriter output = new StringWriter();
        readonly Touches touches;

        // The machine's UI culture is the one named, English unless a test asks for another.
        public World(Action<World> beforeStart = null, string culture = "en-US")
        {
            // Set before the game starts, so its texts are chosen in this culture.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            // A fixed seed makes every run play out the same.
            UnityEngine.Random.InitState(7);
            Engine.Reset();
            // Runs after the reset and before start, so PlayerPrefs written here are what the game
            // reads at startup.
            beforeStart?.Invoke(this);
            GameHost.Start();
            Engine.Step();
            touches = new Touches(output);
        }

        public World Play(params string[] lines)
        {
            foreach (string line in lines)
            {
                touches.Run(line);
            }
            return this;
        }

        // The texts on the screen, by the path of their object.
        public Dictionary<string, string> Screen()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (string line in Touches.VisibleTexts())
            {
                // Each visible line is "path: text", split at the first ": "; a later line with
                // the same path replaces the earlier one.
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                texts[line.Substring(0, colon)] = line.Substring(colon + 2);
            }
            return texts;
        }

        public string Text(string path)
        {
            // Null means nothing with that path is visible, and the tests use this to check for
            // hidden objects.
            return Screen().TryGetValue(path, out string text) ? text : null;
        }

        public IReadOnlyList<string> Log { get { return Engine.Log; } }

        public bool Logged(string line)
        {
            return Engine.Log.Contains(line);
        }

        public string Output { get { return output.ToString(); } }

        public void Dispose()
        {
            // Any exception the engine recorded during the test makes it fail here, even if every
            // assert passed.
            Assert.Equal(0, Engine.ExceptionCount);
            Engine.Reset();
            File.Delete(prefs);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        }
    }
}
