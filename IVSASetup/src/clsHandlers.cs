/*
 * Helpers for a setup wizard that finds a game installation and the user's folders through the
 * registry, checks the game executable's version against an accepted list, copies folder trees and
 * handles cancelling. The methods share no state except the static flags and strings on the class.
 * Each registry lookup opens its key, reads one value and closes it. When anything throws, it
 * falls back to a default path, an empty string or zero. checkGTA returns its result as a
 * pipe-separated string, so callers can split it into status, edition and version.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;


namespace IVSASetup
{

    class clsHandlers
    {
        /// <summary>
        /// Set to true only after the user confirms cancelling, just before cleanup and exit.
        /// </summary>
        public static bool closing = false;
        public static bool devMode = false;

        public static string gtaVersion = "";
        public static string gtaFullVersion = "";

        /// <summary>
        /// Scans Application.OpenForms in order and returns the first form whose Name matches
        /// exactly, or null when none does.
        /// </summary>
        public static Form GetForm(string name)
        {
            foreach (Form oForm in Application.OpenForms)
            {
                if (oForm.Name == name) return oForm;
            }
            return null;
        }

        public static void cancelSetup()
        {
            // A No answer leaves the setup running with nothing changed.
            if (MessageBox.Show(FPL.Get("CancelSetup"), FPL.Get("Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                closing = true;
                cleanUp();
                Application.Exit();
            }
        }

        public static void cleanUp()
        {
        }

        /// <summary>
        /// Recursively copies every file and subfolder, creating destination folders as needed.
        /// File.Copy is called without overwrite, so an existing destination file throws, and any
        /// exception reaches the caller with the copy left partly done.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                File.Copy(file, dest);
            }
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(folder, dest);
            }
        }

        public static string checkGTA(string folder)
        {
            // Every entry in both lists ends with a pipe, and each lookup appends one, so a match
            // must end where an entry ends.
            string allowedExes = "GTAIV.exe|EFLC.exe|";
            string allowedVersions = "IV 1.0.0.0|IV 1.0.1.0|IV 1.0.2.0|IV 1.0.3.0|IV 1.0.4.0|IV 1.0.0.4|IV 1.0.5.0|IV 1.0.6.0|IV 1.0.7.0|EFLC 1.1.0.0|EFLC 1.1.1.0|EFLC 1.1.2.0|";
            string exeFile = "None";
            string exeVersion = "Unknown";
            // This local hides the static gtaVersion field, so this method leaves the field
            // unchanged.
            string gtaVersion = "Unknown";

            try
            {
                DirectoryInfo oFolder = new DirectoryInfo(folder);
                FileInfo[] oFiles = oFolder.GetFiles("*.exe");

                // The first matching executable in enumeration order wins, and the name comparison
                // is case-sensitive.
                for (int index = 0; index < oFiles.Length; index++)
                {
                    if (allowedExes.Contains(oFiles[index].Name + "|"))
                    {
                        exeFile = oFiles[index].Name.Replace(".exe", "");
                        break;
                    }
                }
            }
            catch
            {
                return "FND||";
            }

            if (exeFile == "None")
            {
                return "FND||";
            }
            else
            {
                try
                {
                    // Product versions written with comma-space separators are turned into dotted
                    // form before the list lookup.
                    exeVersion = FileVersionInfo.GetVersionInfo(folder + @"\" + exeFile + ".exe").ProductVersion.Replace(", ", ".");
                    gtaVersion = exeFile.Replace("GTA", "") + " " + exeVersion;
                }
                catch
                {
                    return "FND||";
                }
                //Check GTA IV version here, makes setup faster!
                if (!allowedVersions.Contains(gtaVersion + "|"))
                {
                    return "VSN|" + exeFile.Replace("GTA", "") + "|" + exeVersion;
                }
                else
                    return "OKE|" + exeFile.Replace("GTA", "") + "|" + exeVersion;
            }
        }

        /// <summary>
        /// Checks the machine-wide key for the base game first, then the key for the expansion, and
        /// returns that key's InstallFolder value. If the value is missing, its ToString throws,
        /// and the catch returns the default folder under ProgramFiles. This is the same path
        /// returned when neither key exists.
        /// </summary>
        public static string getInstallFolder()
        {
            RegistryKey oKey = null;
            string sOutput = "";
            string valueName;

            valueName = "InstallFolder";
            Object value;
            try
            {
                oKey = Registry.LocalMachine;
                oKey = oKey.OpenSubKey(@"SOFTWARE\Rockstar Games\Grand Theft Auto IV");
                if (oKey != null)
                {
                    value = oKey.GetValue(valueName);
                    sOutput = value.ToString();

                    oKey.Close();
                    return sOutput;
                }

                oKey = Registry.LocalMachine;
                oKey = oKey.OpenSubKey(@"SOFTWARE\Rockstar Games\EFLC");
                if (oKey != null)
                {
                    value = oKey.GetValue(valueName);
                    sOutput = value.ToString();

                    oKey.Close();
                    return sOutput;
                }
                oKey.Close();
                sOutput = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Rockstar Games\Grand Theft Auto IV";
                return sOutput;
            }
            catch
            {
                oKey = Registry.LocalMachine;
                oKey.Close();
                sOutput = Environment.GetEnvironmentVariable("ProgramFiles") + @"\Rockstar Games\Grand Theft Auto IV";
                return sOutput;
            }
        }

        /// <summary>
        /// shellFolder names a value under the current user's Shell Folders key. The save folder is
        /// built under that path, and every file whose name starts with SGTA is counted, subfolders
        /// included. Any failure, such as a missing folder, returns 0.
        /// </summary>
        public static int countSaveGames(string shellFolder)
        {
            RegistryKey oKey = null;
            string sFolderRoot = "";
            string sOutput = "";
            string valueName;

            valueName = shellFolder;
            Object value;
            try
            {
                oKey = Registry.CurrentUser;
                oKey = oKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
                if (oKey != null)
                {
                    value = oKey.GetValue(valueName);
                    sFolderRoot = value.ToString();

                    sOutput = sFolderRoot;

                    oKey.Close();
                }

                DirectoryInfo oSaveGamesFolder = new DirectoryInfo(sOutput + @"\Rockstar Games\GTA IV\savegames");
                return oSaveGamesFolder.GetFiles("SGTA*", SearchOption.AllDirectories).Length;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds the same path as countSaveGames but doesn't touch the disk. An exception while
        /// reading the registry returns an empty string.
        /// </summary>
        public static string getSaveGamesFolder(string shellFolder)
        {
            RegistryKey oKey = null;
            string sFolderRoot = "";
            string sOutput = "";
            string valueName;

            valueName = shellFolder;
            Object value;
            try
            {
                oKey = Registry.CurrentUser;
                oKey = oKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
                if (oKey != null)
                {
                    value = oKey.GetValue(valueName);
                    sFolderRoot = value.ToString();

                    sOutput = sFolderRoot;

                    oKey.Close();
                }

                return sOutput + @"\Rockstar Games\GTA IV\savegames";
            }
            catch
            {
                return "";
            }
        }

        public static string getSettingsFolder()
        {
            RegistryKey oKey = null;
            string sFolderRoot = "";
            string sOutput = "";
            string valueName;

            valueName = "Local AppData";
            Object value;
            try
            {
                oKey = Registry.CurrentUser;
                oKey = oKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
                if (oKey != null)
                {
                    value = oKey.GetValue(valueName);
                    sFolderRoot = value.ToString();

                    sOutput = sFolderRoot;

                    oKey.Close();
                }
                // An empty result, as when the Shell Folders key is absent, falls back to the
                // LOCALAPPDATA environment variable.
                if (sOutput == "")
                    sOutput = Environment.GetEnvironmentVariable("LOCALAPPDATA"); 
                return sOutput + @"\Rockstar Games\GTA IV\Settings";
            }
            catch
            {
                return "";
            }
        }
    }
}
