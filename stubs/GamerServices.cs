// Stand-in for Xbox LIVE's GamerServices (sign-in, marketplace, message box), which MonoGame does
// not have. It always answers "trial, unpaid": only a test's own call sets IsTrialMode to false.
// Showing the marketplace changes nothing, the gamer is the OS user with a blank picture, and a
// message box prints its text.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        public static void ShowMarketplace(int playerIndex)
        {
        }

        public static void ShowMessageBox(string title, string text)
        {
            Console.WriteLine(title + ": " + text);
        }
    }

    public static class Gamer
    {
        public static string SignedInGamertag
        {
            get { return Environment.UserName; }
        }

        public static Texture2D GetGamerPicture(GraphicsDevice device)
        {
            Texture2D picture = new Texture2D(device, 64, 64);
            Color[] pixels = new Color[64 * 64];
            Array.Fill(pixels, Color.LightGray);
            picture.SetData(pixels);
            return picture;
        }
    }
}
