/*
 * Drives the plug-in from the command line as a scanning host would: it removes the --lang and
 * --settings options, then connects, sets the language, imports the settings folder, runs one
 * command, exports and disconnects. Every plug-in member goes through the call helper, which
 * prints the member's result or, for a COTPluginException, its type name and HResult. The exit
 * code is 2 for a usage error, 1 when any helper call threw, and 0 otherwise. Import and Export
 * use the same folder, so a button ID made by "create" in one run can be used by a later run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scan2Evernote2;

namespace Scan2EvernoteHost
{
    /// <summary>
    /// Does the scanning host's part, and no more: creates the plug-in as an ICOTPlugin2, connects
    /// it, sets its language, imports the settings folder, runs one command, exports the settings
    /// and disconnects, printing each call's result.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "usage: Scan2EvernoteHost [--lang LCID] [--settings DIR] COMMAND\n"
            + "commands: info | create | copy ID | delete ID | settings ID | summary ID | filetype EXT\n"
            + "          | send ID [--delete] FILE... | link ID";

        [STAThread]
        private static int Main(string[] args)
        {
            // A list copy lets Option remove each option with its value, which leaves the command
            // at rest[0] and its arguments after it.
            var rest = args.ToList();
            // Without --lang the language is 1033. A value that ushort.Parse can't read throws
            // here, before the plug-in is created.
            ushort lcid = ushort.Parse(Option(rest, "--lang") ?? "1033");
            string folder = Option(rest, "--settings")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Scan2EvernoteHost");
            // This is checked after both options are removed, so "--lang 1041" on its own counts
            // as having no command.
            if (rest.Count == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            Directory.CreateDirectory(folder);
            ICOTPlugin2 plugin = new COTPlugin();
            int failed = 0;
            // Only a COTPluginException is caught; any other exception ends the program. Since
            // failed is captured, one failing call makes the whole run return 1.
            Action<string, Func<int>> call = (name, job) =>
            {
                try
                {
                    Console.WriteLine("{0}: {1}", name, job());
                }
                catch (COTPluginException e)
                {
                    Console.WriteLine("{0}: {1} (0x{2:X8})", name, e.GetType().Name, e.HResult);
                    failed = 1;
                }
            };
            call("Connect", plugin.Connect);
            call("SetLanguageID(" + lcid + ")", () => plugin.SetLanguageID(lcid));
            call("Import(" + folder + ")", () => plugin.Import(folder));
            string command = rest[0];
            // The second argument of filetype is an extension, not an ID. Commands given no ID get
            // Guid.Empty, and a malformed ID makes Guid.Parse throw here.
            Guid id = rest.Count > 1 && command != "filetype" ? Guid.Parse(rest[1]) : Guid.Empty;
            string text = null;
            bool flag = false;
            switch (command)
            {
                case "info":
                    Console.WriteLine("Name: {0}\nTitle: {1}\nDescription: {2}\nVersion: {3}\nIcon: {4}",
                        plugin.Name, plugin.Title, plugin.Description, plugin.Version, plugin.Icon);
                    Console.WriteLine("ShowSettingButton: {0}\nShowCommonSettingButton: {1}\nIsExecutable: {2}\nShowSettingsSummary: {3}\nShowFileNameSetting: {4}\nShowFileTypeSetting: {5}",
                        plugin.ShowSettingButton, plugin.ShowCommonSettingButton, plugin.IsExecutable,
                        plugin.ShowSettingsSummary, plugin.ShowFileNameSetting, plugin.ShowFileTypeSetting);
                    break;
                case "create":
                    call("CreateID", () => plugin.CreateID(ref id));
                    Console.WriteLine("ID: {0}", id);
                    break;
                case "copy":
                    Guid copy = Guid.Empty;
                    call("CopyID", () => plugin.CopyID(id, ref copy));
                    Console.WriteLine("ID: {0}", copy);
                    break;
                case "delete":
                    call("DeleteID", () => plugin.DeleteID(id));
                    break;
                case "settings":
                    call("ShowSetting", () => plugin.ShowSetting(id, IntPtr.Zero));
                    break;
                case "summary":
                    call("SettingsSummary", () => plugin.SettingsSummary(id, ref text));
                    Console.WriteLine(text);
                    break;
                case "filetype":
                    call("IsSupportedFileType(" + rest[1] + ")", () => plugin.IsSupportedFileType(rest[1], ref flag));
                    Console.WriteLine("Supported: {0}", flag);
                    break;
                case "send":
                    // Remove takes out the first "--delete" wherever it stands. The ID was already
                    // parsed from rest[1], so "--delete" must come after it; for example, "send ID
                    // --delete a.pdf b.pdf" leaves the files at index 2.
                    bool delete = rest.Remove("--delete");
                    // The host joins the files' full paths with '|', which no Windows path holds.
                    string files = string.Join("|", rest.Skip(2).Select(Path.GetFullPath));
                    call("Execute", () => plugin.Execute(id, files, delete, IntPtr.Zero));
                    break;
                case "link":
                    // ShowLinkButton and LinkLabel fill flag and text through ref, which the next
                    // line prints.
                    call("ShowLinkButton", () => plugin.ShowLinkButton(id, ref flag));
                    call("LinkLabel", () => plugin.LinkLabel(id, ref text));
                    Console.WriteLine("Link: {0} ({1})", text, flag ? "shown" : "hidden");
                    call("ClickedLinkButton", () => plugin.ClickedLinkButton(id));
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
            // Export writes every button's settings, so IDs made by create or copy are kept for
            // the next run's Import.
            call("Export(" + folder + ")", () => plugin.Export(folder));
            call("Disconnect", plugin.Disconnect);
            return failed;
        }

        /// <summary>
        /// Returns the value after the name and removes both from the list. For example,
        /// ["--lang","1041","info"] gives "1041" and leaves ["info"]. The result is null when the
        /// name is absent or comes last; in the second case the name stays in the list.
        /// </summary>
        private static string Option(List<string> args, string name)
        {
            int at = args.IndexOf(name);
            if (at < 0 || at + 1 >= args.Count)
            {
                return null;
            }
            string value = args[at + 1];
            args.RemoveRange(at, 2);
            return value;
        }
    }
}
