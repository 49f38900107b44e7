using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace IVSASetup
{

    /// <summary>
    /// The setup's texts: one file a language beside the exe, named after Language (0x0409.lng),
    /// holding key=value lines.
    /// </summary>
    class FPL
    {
        /// <summary>
        /// "0x" and the four hex digits of the Windows culture ID.
        /// </summary>
        public static string Language = "0x0409";

        /// <summary>
        /// Throws when the language file has no line for key.
        /// </summary>
        public static string Get(string key)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Language + ".lng")))
            {
                if (line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            }
            throw new KeyNotFoundException(key);
        }

        /// <summary>
        /// Fills a form's texts as frmStep1_Load does: the form by its name, each direct child but
        /// the text boxes by form name plus control name, keeping the designer text of any key
        /// the file lacks.
        /// </summary>
        public static void SetTexts(Form oForm)
        {
            oForm.Text = Get(oForm.Name);
            foreach (Control oControl in oForm.Controls)
            {
                if (!oControl.Name.StartsWith("textBox"))
                {
                    try { oControl.Text = Get(oForm.Name + oControl.Name); }
                    catch { }
                }
            }
        }
    }
}
