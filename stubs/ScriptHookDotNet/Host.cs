// Stand-in of the program that loads the scripts: it creates every Script subclass in the
// assemblies named on its command line, then reads one command a line from standard input:
//   move X Y Z   puts the player at X Y Z
//   tick         runs one tick
//   frame        draws one frame
//   key NAME     presses the key of that System.Windows.Forms.Keys name
// It prints the player's money when it changes. Game.InstallFolder is the folder it is started in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace GTA
{
    static class Host
    {
        static void Main(string[] args)
        {
            Game.InstallFolder = Environment.CurrentDirectory;
            List<Script> scripts = new List<Script>();
            foreach (string file in args)
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (type.IsSubclassOf(typeof(Script)) && !type.IsAbstract) scripts.Add((Script)Activator.CreateInstance(type));
                }
            }

            Player player = Game.LocalPlayer;
            int money = player.Money;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "move")
                    player.Character.Position = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                foreach (Script script in scripts)
                {
                    if (words[0] == "tick") script.RaiseTick();
                    else if (words[0] == "frame") script.RaisePerFrameDrawing();
                    else if (words[0] == "key") script.RaiseKeyDown((Keys)Enum.Parse(typeof(Keys), words[1], true));
                }
                if (player.Money != money)
                {
                    money = player.Money;
                    Console.WriteLine("Money: " + money);
                }
            }
        }
    }
}
