/*
 * Tracks which of 100 fixed world positions the player has reached, keeps that progress as a
 * 100-bit set saved to a 13-byte file in the savegames folder, and pays the player for each new
 * find. The constructor loads or initializes the file once, then hooks a tick handler and a
 * per-frame drawing handler. On each tick the player's position is checked against every tag; a
 * newly reached tag is marked in the shared bit set, the file is rewritten and a reward follows.
 * The drawing handler and the subtitles read the same bit set through the counting helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GTA;
using GTA.Native;
using System.IO;

namespace IVSATags
{
    public class IVSATags : Script
    {
        /// <summary>
        /// Reopened for each save and closed right after, so no handle stays open between writes.
        /// </summary>
        FileStream fs;
        /// <summary>
        /// In-memory progress: bit i is true once tag i has been reached, where i is also the index
        /// into each coordinate list.
        /// </summary>
        BitArray ba = new BitArray(100, false);

        /// <summary>
        /// Built from the user's Documents folder, which the Personal special folder resolves to.
        /// </summary>
        string dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Rockstar Games\GTA IV\savegames";
        /// <summary>
        /// The X, Y and Z lists are read in parallel by index, and the loops run i from 0 to 99, so
        /// each list must hold at least 100 entries in the same tag order.
        /// </summary>
        List<float> tagsX = new List<float> { 2420.2065f, 2272.4827f, 2099.2502f, 2069.548f, 2043.9296f, 2071.3276f, 1957.7646f, 1835.2396f, 1768.0033f, 1801.8069f, 1725.0387f, 1838.4729f, 1849.9403f, 1909.8562f, 2034.3944f, 2162.7346f, 2065.366f, 1888.9246f, 1953.7211f, 1937.2006f, 1811.0256f, 1784.0654f, 1624.3975f, 2175.1267f, 2275.6907f, 2378.0908f, 2135.972f, 2392.1956f, 2429.9053f, 2489.4734f, 2588.9583f, 2706.0186f, 2764.944f, 2706.1843f, 2815.1338f, 2794.1978f, 2876.1655f, 2768.864f, 2274.823f, 1572.9069f, 1295.6838f, 1271.5853f, 1332.3187f, 1448.2428f, 1549.6216f, 1119.8993f, 1069.5334f, 811.90515f, 482.64294f, 400.8593f, 585.11536f, 730.4835f, 949.5453f, 1097.4877f, 1207.8479f, 1074.7117f, 943.99725f, 466.59573f, 1498.6257f, 1521.267f, 1731.1876f, 1687.1301f, 1746.87f, 1973.8413f, 1967.7549f, 1967.0712f, 1913.3578f, 2061.3982f, 2121.1794f, 2075.6858f, 2240.7686f, 2283.0576f, 2224.7139f, 2119.258f, 2132.277f, 2235.3933f, 2093.8557f, 2182.1682f, 2394.2715f, 2351.7092f, 2399.1826f, 2462.4478f, 2520.549f, 2346.8274f, 2324.2585f, 2541.2996f, 2538.0405f, 2579.1646f, 2602.796f, 2576.8496f, 2621.4038f, 2798.0215f, 2820.4055f, 2766.9697f, 2841.4885f, 2754.0244f, 2612.866f, 2669.6477f, 2819.2202f, 2769.6548f };
        List<float> tagsY = new List<float> { -1681.6893f, -1690.7168f, -1648.6156f, -1652.6327f, -1636.1469f, -1579.3906f, -1575.3939f, -1640.1409f, -1615.9966f, -1708.7126f, -1738.6707f, -1811.5605f, -1878.6577f, -1777.0155f, -1803.798f, -1788.6229f, -1899.9883f, -1982.1941f, -2034.5397f, -2137.0017f, -2092.172f, -2159.0476f, -2298.4775f, -2167.1445f, -2267.0884f, -2167.0842f, -2012.1257f, -1916.4186f, -1999.7313f, -1956.3909f, -2063.7004f, -2144.528f, -2012.2684f, -1966.9083f, -1942.154f, -1905.0308f, -1909.4889f, -1821.6315f, -2528.8574f, -2693.253f, -1463.0258f, -1664.4702f, -1724.3839f, -1753.7622f, -1716.2908f, -2010.399f, -1863.5859f, -1796.405f, -1763.2317f, -2067.0117f, -1502.1628f, -1484.1533f, -1466.9695f, -1292.4628f, -1162.1f, -1012.91455f, -983.7511f, -1284.8324f, -1205.7291f, -1011.32245f, -963.0912f, -1237.6222f, -1357.8271f, -1353.1849f, -1289.3197f, -1176.7797f, -1064.6063f, -996.0674f, -1060.3438f, -1070.1713f, -998.37756f, -1119.0052f, -1194.3453f, -1194.9994f, -1259.7483f, -1367.8763f, -1415.0134f, -1466.5988f, -1469.6185f, -1508.1633f, -1550.5846f, -1542.8142f, -1478.5303f, -1352.2526f, -1254.1573f, -1363.0668f, -1352.7574f, -1273.938f, -1196.2933f, -1144.4482f, -1093.8899f, -1095.9208f, -1189.2186f, -1196.893f, -1314.7386f, -1388.0258f, -1392.536f, -1469.0613f, -1464.9536f, -1621.0997f };
        List<float> tagsZ = new List<float> { 13.754362f, 13.656001f, 13.49865f, 13.546875f, 13.546875f, 13.461759f, 13.586268f, 13.398033f, 14.488345f, 13.536091f, 13.546875f, 3.984375f, 13.482792f, 17.976562f, 13.546875f, 13.517124f, 13.553801f, 15.87439f, 13.546875f, 13.702333f, 13.546875f, 13.546875f, 13.541485f, 13.546875f, 13.546875f, 24.305008f, 10.07192f, 13.3828125f, 13.546875f, 13.601179f, 4.0788f, 11.072033f, 13.5546875f, 13.546875f, 11.109375f, 13.539364f, 7.6888165f, 11.847808f, 8.289625f, 13.549746f, 10.046875f, 19.734375f, 13.546875f, 13.546875f, 13.546875f, 74.42969f, 13.546875f, 13.0234375f, 5.539403f, 10.747072f, 15.294534f, 1.96875f, 17.148438f, 17.046875f, 23.460014f, 34.85634f, 38.70369f, 15.42861f, 23.598267f, 23.978172f, 40.949974f, 14.984375f, 15.767178f, 23.786343f, 23.984375f, 20.030743f, 24.124662f, 47.976562f, 25.237188f, 27.346415f, 59.534367f, 26.898438f, 25.331987f, 23.817162f, 23.992188f, 24.53125f, 23.982933f, 25.539062f, 24f, 24f, 28f, 24.34375f, 23.99347f, 24.017975f, 22.5f, 31.309175f, 30.780388f, 46.13949f, 61.743893f, 47.86307f, 69.60801f, 30.71875f, 25.216732f, 68.93721f, 18.54669f, 39.370308f, 34.844963f, 30.560898f, 16.256765f, 10.9271555f };
        /// <summary>
        /// Overwritten on every loop pass, so it holds only the distance to the last tag checked.
        /// </summary>
        float distance = 0f;

        public IVSATags()
        {
            // The directory is created first because the FileStream constructor below cannot
            // create missing folders.
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            fs = new FileStream(dir + "\\DescriptionTags.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            // Any other length, including 0 for a file OpenOrCreate has just made, counts as no
            // saved progress and falls through to the reset branch.
            if (fs.Length == 13) //13 bytes is the size of the BitArray once converted into bytes.
            {
                byte[] savedBytes = new byte[13];               //I need to read from that location to replace the bits that are already in the BitArray
                fs.Read(savedBytes, 0, 13);                     //Reads from the start of the file for 13 bytes
                // Thirteen bytes give 104 bits, so the loop copies only the first 100 and ignores
                // the 4 padding bits.
                BitArray savedBits = new BitArray(savedBytes);  //Converts that 13 byte array to a BitArray
                for (int i = 0; i < 100; i++)                   //Using savedBits, we copy the actual bits over the real BitArray
                {
                    ba.Set(i, savedBits[i]);
                }
            }
            else
            {
                ba.SetAll(false);
                fs.Seek(0, SeekOrigin.Begin);
                fs.Write(BitArrayToByteArray(ba), 0, 13);       //Initialize the file with false values, so as to allow for partial completion later.
            }
            fs.Close();

            // Hooked only after the bit set is loaded, so the handlers never see progress that has
            // not been read yet.
            Tick += new EventHandler(IVSATags_Tick);
            PerFrameDrawing += new GraphicsEventHandler(IVSATags_PerFrameDrawing);
        }

        void IVSATags_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < 100; i++)
            {
                distance = Player.Character.Position.DistanceTo(new Vector3(tagsX[i], tagsY[i], tagsZ[i]));
                if (distance < 1f)
                {
                    // Because the bit is set before anything else, standing on a tag for many
                    // ticks pays out only once.
                    if (!ba[i])
                    {
                        ba.Set(i, true);                                                        //Sets the tag as obtained
                        // FileMode.Create truncates the file, so the new 13 bytes replace the old
                        // contents whole.
                        fs = new FileStream(dir + "\\DescriptionTags.dat", FileMode.Create, FileAccess.ReadWrite);
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.Write(BitArrayToByteArray(ba), 0, 13);                               //Writes BitArray to the file.
                        fs.Close();

                        // Runs after the bit is set, so the count already includes this find. For
                        // example, with 41 found, reaching a new tag gives 42 and the subtitle
                        // shows 42 out of 100.
                        if (getAmountCompleted() == 100)
                        {
                            // The hundredth find pays this sum instead of the usual 5000.
                            Player.Money += 1000000;                                              //If all were completed reward the player
                            Function.Call("TRIGGER_MISSION_COMPLETE_AUDIO", new Parameter(65));
                            Function.Call("SAY_AMBIENT_SPEECH", Player.Character, "DARTS_HAPPY", 1, 1, 2);
                            drawSubtitle("You've found ALL the rage faces! :D", 5000);
                        }
                        else
                        {
                            Player.Money += 5000;
                            Function.Call("TRIGGER_MISSION_COMPLETE_AUDIO", new Parameter(6));   //Plays completion sound
                            Function.Call("SAY_AMBIENT_SPEECH", Player.Character, "DARTS_HAPPY", 1, 1, 2);

                            drawSubtitle(getAmountCompleted().ToString() + " out of 100 rage faces found!", 5000);
                        }
                        
                    }
                }
            }
        }

        void IVSATags_PerFrameDrawing(object sender, GraphicsEventArgs e)
        {
            e.Graphics.Scaling = FontScaling.Graphics;
            // Draws two lines at the top-left corner every frame: the number found and the
            // distance to the tag at index 0.
            e.Graphics.DrawText(getAmountCompleted().ToString() + "\n" + Player.Character.Position.DistanceTo(new Vector3(tagsX[0], tagsY[0], tagsZ[0])).ToString(), 0f, 0f);
        }

        void drawSubtitle(string text, int duration)
        {
            // The parameter list matches the native call: the STRING key, then the literal text,
            // then the duration passed in by the caller, then a fixed 1.
            Parameter[] parameters = new Parameter[] { new Parameter("STRING"), new Parameter(text), new Parameter(duration), new Parameter(1) };
            Function.Call("PRINT_STRING_WITH_LITERAL_STRING_NOW", parameters);
        }

        byte[] BitArrayToByteArray(BitArray bits)                   //Convert the BitArray into an array of bytes (1 byte = 8 bits)
        {
            // Rounds up so no bit is lost: 100 bits / 8.0 = 12.5, and the ceiling gives 13 bytes,
            // which is the length the constructor expects.
            byte[] ret = new byte[(int)Math.Ceiling(bits.Length / 8.0)];
            // BitArray.CopyTo packs bit 0 into the lowest bit of byte 0. The constructor's
            // BitArray(byte[]) reads the bits back in the same order.
            bits.CopyTo(ret, 0);
            return ret;
        }

        /// <summary>
        /// Counts the set bits one by one. It runs on every frame and after each new find, so its
        /// result always reflects the current bit set.
        /// </summary>
        int getAmountCompleted()
        {
            int ret = 0;

            for (int i = 0; i < 100; i++)
                if (ba[i]) ret++;

            return ret;
        }
    }
}
