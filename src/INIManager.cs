using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ManagedINI
{
    /// <summary>
    /// <para>INIManager is a managed DLL that reads and writes Win32 style INI files without Win32 functions, for use in cross platform applications, under Mono.net.</para>
    /// </summary>
    public class INIManager
    {
        private static readonly Regex rSections = new Regex(@"\[[^\[\]\r\n]*\][\r\n]*((?![ \t]*\[)[^\r\n]+([\r\n]+|$))*[\r\n]*"); // A [section] line and every line up to the next one
        private static readonly Regex rKeys = new Regex(@"([^=\[\]\r\n]+=[^\r\n]*)"); // A key=value line

        /// <summary>
        /// Create a new instance of INIManager.
        /// </summary>
        public INIManager()
        {

            
        }
        /// <summary>
        /// <para>Reads from a Win32 .ini file and returns the key's value.</para>
        /// 
        /// <para>Returns an empty string if not found.</para>
        /// </summary>
        /// <param name="section">Section of .ini to contain the data.</param>
        /// <param name="key">Name of value to receive.</param>
        /// <param name="filename">File to operate on.</param>
        /// <returns>INI Value or empty string if not found.</returns>
        public static string ReadKey(string section, string key, string filename)
        {
            Console.WriteLine("Request for {0} in {1} in File {2}.", key, section, filename);

            string content = OpenFile(filename, false);

            section = "[" + section + "]";

            MatchCollection sections = rSections.Matches(content);
            foreach(Match section_match in sections)
            {
                if (section_match.Value.StartsWith(section)) // Entire block is captured, so should start with [section] (between whitespace / line terminators)
                {
                    MatchCollection keys = rKeys.Matches(section_match.Value);
                    foreach(Match keymatch in keys)
                    {
                        // Split on the first '=' only, so values may contain '='. The rKeys
                        // pattern guarantees data[1] exists.
                        string[] data = Array.ConvertAll(keymatch.Value.Split(new char[] { '=' }, 2), s => s.Trim());
                        if (data[0] == key)
                        {
                            return data[1];
                        }
                    }
                }
            }

            // Also returned for a key whose value is empty; the two cases look the same to
            // callers.
            return "";
        }

        /// <summary>
        /// <para>Writes to a Win32 .ini file the desired section/key pair.</para>
        /// 
        /// <para>Use <paramref name="overwrite"/> to specify if existing key should be modified.</para>
        /// </summary>
        /// <param name="section">Section name to store value under.</param>
        /// <param name="key">Key name to store value under.</param>
        /// <param name="val">Value to store.</param>
        /// <param name="filename">.ini file to operate on.</param>
        /// <param name="overwrite">Whether existing key values should be overwritten.</param>
        public static void WriteKey(string section, string key, string val, string filename, bool overwrite)
        {
            string content = OpenFile(filename, true);
            string text = key + "=" + val;
            int at = -1; // Where the new line goes: after its section's last line, or at the end of the file

            foreach(Match section_match in rSections.Matches(content))
            {
                if (section_match.Value.StartsWith("[" + section + "]"))
                {
                    foreach(Match keymatch in rKeys.Matches(section_match.Value))
                    {
                        if (keymatch.Value.Split(new char[] { '=' }, 2)[0].Trim() == key)
                        {
                            if (overwrite)
                            {
                                // Match indices are relative to the section block, so the block's
                                // index is added. The key match excludes the line terminator, so
                                // the line ending is kept.
                                WriteFile(filename, content.Remove(section_match.Index + keymatch.Index, keymatch.Length).Insert(section_match.Index + keymatch.Index, text));
                            }
                            return;
                        }
                    }
                    // Point just past the section's last non-newline character, so the line goes
                    // before its trailing blank lines. For "[a]\r\nx=1\r\n\r\n" at index 0 this is
                    // 8. If the section appears more than once, the last block wins.
                    at = section_match.Index + section_match.Value.TrimEnd('\r', '\n').Length;
                }
            }

            if (at < 0)
            {
                at = content.Length;
                text = "[" + section + "]" + Environment.NewLine + text;
            }
            // The at > 0 check keeps an empty file from being indexed at -1. The newline is added
            // only when the character before is not already a line break.
            if (at > 0 && content[at - 1] != '\n' && content[at - 1] != '\r')
            {
                text = Environment.NewLine + text;
            }
            // Inside the file, the insert lands before the section's existing newline. Only an
            // append at the end needs its own terminator.
            if (at == content.Length)
            {
                text += Environment.NewLine;
            }
            WriteFile(filename, content.Insert(at, text));
        }

        /// <param name="write">If true open a file read/write otherwise open in read only mode.</param>
        private static string OpenFile(string filename, bool write)
        {
            // Write mode creates a missing file so WriteFile's FileMode.Open succeeds. Read mode
            // throws if the file is absent.
            FileStream f = new FileStream(filename, write ? FileMode.OpenOrCreate : FileMode.Open, write ? FileAccess.ReadWrite : FileAccess.Read);

            StreamReader r = new StreamReader(f);

            string contents = r.ReadToEnd();

            r.Close();
            f.Close();

            return contents;            
        }

        private static void WriteFile(string filename, string text)
        {
            FileStream f = new FileStream(filename, FileMode.Open, FileAccess.Write, FileShare.None);
            // Truncate first so shorter content leaves no old tail.
            f.SetLength(0);
            StreamWriter w = new StreamWriter(f);
            w.Write(text);
            w.Close();
            f.Close();
        }
    }
}
