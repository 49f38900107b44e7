// A plain stand-in of the game's .NET script hook API, written from the calls that the scripts
// in IVSATags and IVSAVideoEditor make. The game can't be had here: where it would act
// (a native call, drawn text), this prints one line naming what was asked and its arguments.
using System;
using System.Windows.Forms;

namespace GTA
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public float DistanceTo(Vector3 other)
        {
            return (float)Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y) + (Z - other.Z) * (Z - other.Z));
        }
    }

    public class Ped
    {
        public Vector3 Position { get; set; }
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();
        public int Money { get; set; }
    }

    public static class Game
    {
        public static string InstallFolder { get; internal set; }
        internal static readonly Player LocalPlayer = new Player();
    }

    public enum FontScaling { Graphics }

    public class Graphics
    {
        public FontScaling Scaling { get; set; }

        public void DrawText(string text, float x, float y)
        {
            Console.WriteLine("DrawText(\"" + text.Replace("\n", "\\n") + "\", " + x + ", " + y + ")");
        }
    }

    public class GraphicsEventArgs : EventArgs
    {
        public Graphics Graphics { get; } = new Graphics();
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void GraphicsEventHandler(object sender, GraphicsEventArgs e);

    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event GraphicsEventHandler PerFrameDrawing;

        public Player Player
        {
            get { return Game.LocalPlayer; }
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseKeyDown(Keys key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs(key));
        }

        internal void RaisePerFrameDrawing()
        {
            PerFrameDrawing?.Invoke(this, new GraphicsEventArgs());
        }
    }
}

namespace GTA.Native
{
    public class Parameter
    {
        readonly object value;

        public Parameter(int value)
        {
            this.value = value;
        }

        public Parameter(string value)
        {
            this.value = "\"" + value + "\"";
        }

        Parameter(Ped value)
        {
            this.value = "Ped";
        }

        public static implicit operator Parameter(int value) { return new Parameter(value); }
        public static implicit operator Parameter(string value) { return new Parameter(value); }
        public static implicit operator Parameter(Ped value) { return new Parameter(value); }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public static class Function
    {
        public static void Call(string name, params Parameter[] parameters)
        {
            Console.WriteLine(name + "(" + string.Join(", ", (object[])parameters) + ")");
        }
    }
}
