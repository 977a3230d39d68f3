using System;
using System.IO;
using Xunit;

namespace ManagedINI.Tests
{
    public class INIManagerTests
    {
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
            Assert.Equal("", INIManager.ReadKey("Main", "Missing", file));
        }

        [Fact]
        public void ReadKeyFindsLastLineWithoutLineBreak()
        {
            Assert.Equal("9600", INIManager.ReadKey("Main", "Baud", NewFile("[Main]\nPort=COM1\nBaud=9600")));
        }
    }
}
