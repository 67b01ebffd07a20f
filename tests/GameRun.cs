using System;
using System.IO;
using System.Reflection;
using Host;

namespace Tests {
    // Runs the game as the program does, in a data folder of its own, with commands; keeps what it printed.
    public sealed class GameRun : IDisposable {
        public readonly string dataDir;
        public readonly StringWriter output = new StringWriter();
        public Game game;

        public GameRun(string dataDir = null, int seed = 1) {
            this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", this.dataDir);
            UnityEngine.Random.InitState(seed);
            // A fresh process has no store connection yet: the previous run's would answer its own
            // (destroyed) Purchaser.
            typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            game = new Game(output);
        }

        public static GameRun InGarage(string dataDir = null) {
            GameRun run = new GameRun(dataDir);
            run.Do("wait 8");
            return run;
        }

        // Runs the commands, one a line, and returns what they printed.
        public string Do(string commands) {
            int start = output.GetStringBuilder().Length;
            foreach (string line in commands.Split('\n')) game.Run(line);
            return output.ToString().Substring(start);
        }

        // Quits as the program does, saving on the way out.
        public void Quit() => UnityEngine.EngineHost.Shutdown();

        public void Dispose() {
            Quit();
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }
}
