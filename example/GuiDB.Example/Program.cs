using System;

namespace GuiDB.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("todo");
            return 0;
        }
    }
}
