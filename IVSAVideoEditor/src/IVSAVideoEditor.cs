/*
 * Reads a hotkey from a settings file in the game install folder once, at construction, then opens
 * the game's replay menu through a native call whenever that key is pressed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GTA;
using GTA.Native;

namespace IVSAVideoEditor
{
    public class IVSAVideoEditor : Script
    {
        /// <summary>
        /// Stays in effect when the settings file is missing or has no KeyVideoEditor line.
        /// </summary>
        private Keys toggleKey = Keys.F7;

        public IVSAVideoEditor()
        {
            string IVSASettings = Game.InstallFolder +  @"\IVSA.set";
            if (File.Exists(IVSASettings))
            {
                using (StreamReader sr = new StreamReader(IVSASettings, Encoding.Default))
                {
                    // Peek returns -1 at end of stream, which ends the loop.
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        if (line.StartsWith("KeyVideoEditor="))
                        {
                            // Text after the first '=' must be a decimal Keys code, e.g.
                            // "KeyVideoEditor=118" gives Keys.F7; the first matching line wins.
                            toggleKey = (Keys)Convert.ToInt32(line.Substring(line.IndexOf("=") + 1).Trim());
                            break;
                        }
                    }
                }
            }
            else
            {
                toggleKey = Keys.F7;
            }

            // Subscribed last, so the handler only compares against the final key.
            KeyDown += new GTA.KeyEventHandler(IVSAVideoEditor_KeyDown);
        }

        void IVSAVideoEditor_KeyDown(object sender, GTA.KeyEventArgs e)
        {
            if (e.Key == toggleKey)
            {
                Function.Call("ACTIVATE_REPLAY_MENU", 1);
            }
        }
    }
}
