// The program that plays the engine's part: `dotnet run --project host [commands-file]`.
using System;
using System.IO;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            // A seed makes a run repeatable: the same commands then give the same traffic.
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed)) UnityEngine.Random.InitState(seed);
            Game game = new Game(Console.Out);
            string line;
            while (!game.Quit && (line = input.ReadLine()) != null) game.Run(line);
            UnityEngine.EngineHost.Shutdown();
            return 0;
        }
    }
}
