using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    /// <summary>Runs the start as a player would: a fresh process, typed commands on standard input.</summary>
    public static class Play
    {
        public static string NewPrefs()
        {
            return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        }

        /// <summary>Plays the commands and returns what the program printed (standard output, then the log).</summary>
        public static string Run(string prefs, string commands, params (string, string)[] env)
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "Start.dll");
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + dll + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            psi.Environment["GAME_PREFS"] = prefs;
            psi.Environment["GAME_SEED"] = "7";
            foreach ((string k, string v) in env) psi.Environment[k] = v;
            using Process p = Process.Start(psi);
            var err = p.StandardError.ReadToEndAsync();
            var outp = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("; ", "\n").Replace(";", "\n") + "\nquit\n");
            p.StandardInput.Close();
            if (!p.WaitForExit(300000)) { p.Kill(true); throw new TimeoutException(commands); }
            return outp.Result + "\n--- log ---\n" + err.Result;
        }

        /// <summary>The screen printed by the last "show".</summary>
        public static string LastScreen(string output)
        {
            string o = output.Substring(0, output.IndexOf("--- log ---", StringComparison.Ordinal));
            return o.Substring(o.LastIndexOf("== screen ==", StringComparison.Ordinal));
        }

        /// <summary>The screens printed by the "show"s, in order.</summary>
        public static string[] Screens(string output)
        {
            string o = output.Substring(0, output.IndexOf("--- log ---", StringComparison.Ordinal));
            return o.Split("== screen ==").Skip(1).ToArray();
        }

        /// <summary>What the program wrote to its log (standard error).</summary>
        public static string Log(string output)
        {
            return output.Substring(output.IndexOf("--- log ---", StringComparison.Ordinal));
        }

        public static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        /// <summary>A copy of the save, so that a run on it leaves the save as it was.</summary>
        public static string Copy(string prefs)
        {
            string p = NewPrefs();
            File.Copy(prefs, p);
            return p;
        }
    }
}
