// STAND-IN for the product's main program. Started with an argument, as the helper's
// Launch64bitAppKey does ("+1+101", "+0+101"), it appends that argument to MainProgram.log beside
// itself. Started as "MainProgram --listen NAME", it waits on the named pipe NAME and prints each
// line that it receives (the helper's SendMessagemio).
using System;
using System.IO;
using System.IO.Pipes;

namespace MainProgram
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--listen")
            {
                while (true)
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(args[1], PipeDirection.In))
                    {
                        pipe.WaitForConnection();
                        StreamReader reader = new StreamReader(pipe);
                        string szLine;
                        while ((szLine = reader.ReadLine()) != null)
                            Console.WriteLine(szLine);
                    }
                }
            }
            else if (args.Length > 0)
            {
                File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "MainProgram.log"), args[0] + Environment.NewLine);
            }
        }
    }
}
