using System;

namespace Host
{
    /// <summary>
    /// Starts the game at scene 0 and plays the commands read from standard input until its end.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Player.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Player.Execute(line);
            }
        }
    }
}
