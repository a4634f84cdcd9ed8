/*
 * Each test writes files into a fresh temp folder and runs the built CalledDefragAnalisys.dll
 * through dotnet with that folder as working directory. The files are shell scripts named like
 * Windows paths and wmi/<Class> files that answer WMI queries. Backslashes are ordinary filename
 * characters on Linux, so each script echoes back the name it was started by.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace DefragAnalisysAPP.Tests
{
    /// <summary>Runs the built program in a fresh folder that stands in for Windows.</summary>
    public class CalledDefragAnalisysTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own empty folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>Writes a file; unless text is given, a script that prints its name and args.</summary>
        private void Write(string name, string text = "#!/bin/sh\nprintf '%s' \"${0##*/} $*\"")
        {
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            // Without the user execute bit, the script could not be run as a program.
            File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        }

        /// <summary>Runs the program; returns what it and its tools print, errors last.</summary>
        private string Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", args.Prepend(Path.Combine(AppContext.BaseDirectory, "CalledDefragAnalisys.dll")));
            start.WorkingDirectory = folder;
            start.RedirectStandardOutput = start.RedirectStandardError = true;
            Process process = Process.Start(start);
            // Both streams are read to the end, stdout first, so error lines come after normal
            // output.
            return process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
        }

        [Fact]
        public void NoArgsPrintsError()
        {
            Assert.Equal("ERRO:::No args was passed.\n", Run());
        }

        [Fact]
        public void RunAsStartsSystemToolWithOneParameterOnly()
        {
            Write(@"C:\WINDOWS\SYSTEM32\/DEFRAG.EXE");
            Write("X");
            Assert.Equal("DEFRAG.EXE C: /A", Run("RUNAS", "defrag.exe", "C: /A", "extra"));
            Assert.Equal("DEFRAG.EXE ", Run("RUNAS", "defrag.exe"));
            Assert.Equal("", Run("RUNAS", "../x"));
            Assert.Equal("ERRO:::No app was passed.\n", Run("RUNAS"));
        }

        [Fact]
        public void RunAsPreloadPrefersMlpsSetup()
        {
            string swtools = @"C:\SWTOOLS\antivirus\NORTONIS\ALL\Setup.exe";
            string mlps = @"C:\Program Files\MLPS\apps\antivirus\NORTONIS\ALL\Setup.exe";
            Write(swtools);
            Assert.Equal(swtools + " ", Run("RUNAS", "PRELOAD"));
            Write(mlps);
            Assert.Equal(mlps + " ", Run("RUNAS", "PRELOAD"));
        }

        [Fact]
        public void RunAsRnrStartsMatchingProductOnly()
        {
            Write(@"C:\Other\rnr_simple.exe");
            Write(@"C:\RnR\rnr_simple.exe");
            // Only the second line's Name contains Rescue and Recovery, so C:\RnR\ is the install
            // location and the Other script stays silent.
            Write("wmi/Win32_Product", "Name=Other|InstallLocation=C:\\Other\\\nName=Rescue and Recovery 4|InstallLocation=C:\\RnR\\");
            Assert.Equal(@"C:\RnR\rnr_simple.exe ", Run("RUNAS", "RNR"));
            Write("wmi/Win32_Product", @"Name=Other|InstallLocation=C:\Other\");
            Assert.Equal("", Run("RUNAS", "RNR"));
        }

        [Fact]
        public void OtherTypeCallsControllerMethod()
        {
            Write("wmi/Win32_Product", @"Name=Rescue and Recovery|InstallLocation=C:\RnR\");
            // Main window... comes before the key=value lines printed for the returned dictionary.
            Assert.Equal("Main window...\nrnrApp=C:\\RnR\\\n", Run("WMIController", "GetRnRInformation"));
            Assert.Equal("Main window...\nERRO:::Method was not found.\n", Run("WMIController", "GetRnR"));
        }
    }
}
