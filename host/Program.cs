// The program that plays the engine's part: for now it only starts and stops.
using System;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            Console.WriteLine("The game's scenes are not built yet.");
            return 0;
        }
    }
}
