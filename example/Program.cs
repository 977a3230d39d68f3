using System;

namespace ManagedINI.Example
{
    /// <summary>
    /// <para>Example caller of INIManager: reads a key from an .ini file, or writes one to it.</para>
    /// </summary>
    public class Program
    {
        /// <summary>
        /// <para>FILE SECTION KEY prints the key's value; FILE SECTION KEY VALUE true|false writes it with that overwrite flag.</para>
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        /// <returns>0 on success, 1 after printing the usage.</returns>
        public static int Main(string[] args)
        {
            bool overwrite = false;

            if (args.Length == 3)
            {
                // INIManager takes section and key first and the file last, so FILE moves from
                // args[0] to the end.
                Console.WriteLine(INIManager.ReadKey(args[1], args[2], args[0]));
            }
            else if (args.Length == 5 && bool.TryParse(args[4], out overwrite))
            {
                // Reached only when the fifth argument parses as a bool; any other text falls
                // through to the usage.
                INIManager.WriteKey(args[1], args[2], args[3], args[0], overwrite);
            }
            else
            {
                Console.WriteLine("Usage: example FILE SECTION KEY [VALUE true|false]");
                return 1;
            }

            return 0;
        }
    }
}
