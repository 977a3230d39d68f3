/*
 * Checks INIManager against small .ini texts in fresh temporary files: reading each section's own
 * value, reading a last line without a line break, writing into a missing file, overwriting only
 * when asked, and adding keys inside their section. Each test makes its own files through NewFile,
 * so tests share no state.
 */
using System;
using System.IO;
using Xunit;

namespace ManagedINI.Tests
{
    public class INIManagerTests
    {
        /// <summary>
        /// Returns a unique temp path; a null text leaves the file uncreated, so write tests can
        /// start from a missing file.
        /// </summary>
        private static string NewFile(string text)
        {
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            if (text != null)
            {
                File.WriteAllText(filename, text);
            }
            return filename;
        }

        [Fact]
        public void ReadKeyGivesEachSectionsOwnValue()
        {
            string file = NewFile("[Main]\nPort=COM1\nBaud=9600\n\n[Other]\nPort=COM2\n");

            Assert.Equal("COM1", INIManager.ReadKey("Main", "Port", file));
            Assert.Equal("COM2", INIManager.ReadKey("Other", "Port", file));
            // An absent key must read as an empty string, not null.
            Assert.Equal("", INIManager.ReadKey("Main", "Missing", file));

            // Dots, dashes and underscores in the section name, brackets inside a comment, '=' and
            // '?' in a value, and spaces around '=' must all parse.
            file = NewFile("[my_app.v-2]\n; see [docs]\nUrl=http://x/?a=1\nPort = COM1\n");
            Assert.Equal("http://x/?a=1", INIManager.ReadKey("my_app.v-2", "Url", file));
            Assert.Equal("COM1", INIManager.ReadKey("my_app.v-2", "Port", file));
        }

        [Fact]
        public void ReadKeyFindsLastLineWithoutLineBreak()
        {
            Assert.Equal("9600", INIManager.ReadKey("Main", "Baud", NewFile("[Main]\nPort=COM1\nBaud=9600")));
        }

        [Fact]
        public void WriteKeyCreatesFileAndSections()
        {
            string file = NewFile(null);

            INIManager.WriteKey("Main", "Port", "COM1", file, false);
            INIManager.WriteKey("Other", "Port", "COM2", file, false);

            Assert.Equal("COM1", INIManager.ReadKey("Main", "Port", file));
            Assert.Equal("COM2", INIManager.ReadKey("Other", "Port", file));
        }

        [Fact]
        public void WriteKeyOverwritesExistingKeyOnlyWhenAsked()
        {
            string file = NewFile("[Main]\nRatio=1.5\nPath=C:\\data\n");

            INIManager.WriteKey("Main", "Ratio", "9", file, false);
            // With overwrite false, the file must stay exactly as it was.
            Assert.Equal("[Main]\nRatio=1.5\nPath=C:\\data\n", File.ReadAllText(file));

            INIManager.WriteKey("Main", "Ratio", "2", file, true);
            Assert.Equal("[Main]\nRatio=2\nPath=C:\\data\n", File.ReadAllText(file));

            file = NewFile("[my_app.v-2]\n; see [docs]\nUrl=http://x/?a=1\nPort = COM1\n");
            INIManager.WriteKey("my_app.v-2", "Url", "http://y/", file, true);
            INIManager.WriteKey("my_app.v-2", "Port", "COM2", file, false);
            Assert.Equal("[my_app.v-2]\n; see [docs]\nUrl=http://y/\nPort = COM1\n", File.ReadAllText(file));
        }

        [Fact]
        public void WriteKeyAddsKeyInsideItsOwnSection()
        {
            string file = NewFile("[A]\nx=1\n\n[B]\ny=2");

            INIManager.WriteKey("A", "k", "v", file, false);
            INIManager.WriteKey("B", "z", "3", file, false);

            // Each new key must go after its section's last key, before the blank line, and [B]'s
            // missing final line break gets added.
            Assert.Equal("[A]\nx=1\nk=v\n\n[B]\ny=2\nz=3\n", File.ReadAllText(file));
        }
    }
}
