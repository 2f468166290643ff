// The stand-in's player program: starts the game, then runs one command a line from standard
// input until quit, the end of the input, or the game quits.
using System;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var runner = new CommandRunner(Console.Out);
            runner.Boot();
            string line;
            while (!runner.Ended && (line = Console.ReadLine()) != null)
            {
                runner.Execute(line);
            }
            return 0;
        }
    }
}
