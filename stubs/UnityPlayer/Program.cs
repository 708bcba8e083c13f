// Stand-in for the Unity player: reads one command a line from standard input; end of input closes the window.
using System;

namespace UnityPlayer
{
    public static class Program
    {
        public static void Main()
        {
            var session = new Session();
            string line;
            while (!session.Closed && (line = Console.ReadLine()) != null) session.Run(line);
            session.Close();
        }
    }
}
