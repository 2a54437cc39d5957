using System;
using UnityStandIn;

namespace Host
{
    // The start: `dotnet run --project host`, then one touch a line on standard input (see README).
    public static class Program
    {
        public static void Main()
        {
            GameHost.Start();
            Touches touches = new Touches(Console.Out);
            Engine.Step();
            string line;
            while ((line = Console.ReadLine()) != null && touches.Run(line))
            {
            }
        }
    }
}
