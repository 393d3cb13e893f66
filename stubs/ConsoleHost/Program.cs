// Stand-in for the phone: the start of the console host.
using System;

namespace HPLCGuide.ConsoleHost
{
    static class Program
    {
        static void Main()
        {
            var phone = Phone.Start();
            Console.WriteLine("Type the number of an item to tap it, b to go back, q to quit.");

            while (true)
            {
                string line = Console.ReadLine();
                if (line == null)
                {
                    phone.Leave();
                    return;
                }
                if (!phone.Input(line))
                    return;
            }
        }
    }
}
