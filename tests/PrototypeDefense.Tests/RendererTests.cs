/*
 * Renders sprites and text into an offscreen 1280×720 target and reads the pixels back. This
 * checks draw order by depth, text drawn above sprites, and additive blending.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Renderer;
using Xunit;
using static PrototypeDefense.Tests.GameHost;

namespace PrototypeDefense.Tests
{
    public class RendererTests
    {
        private static Color[] Render(System.Action draw)
        {
            // A pixel at (x, y) is found at index y * 1280 + x in the array read back below.
            RenderTarget2D target = new RenderTarget2D(SceneRenderer.Device, 1280, 720);
            SceneRenderer.Device.SetRenderTarget(target);
            SceneRenderer.Device.Clear(Color.Black);
            draw();
            // Render runs while the target is still bound, so everything drawn by the callback
            // lands in it before the read.
            SceneRenderer.Render();
            SceneRenderer.Device.SetRenderTarget(null);
            Color[] pixels = new Color[1280 * 720];
            target.GetData(pixels);
            return pixels;
        }

        private static RenderSprite Square(Vector2 position, float depth, Color color)
        {
            // This texture serves as a square whose tint is set through Color.
            RenderSprite sprite = SpriteManager.GetSprite("images/controls/weaponCharge", position, depth);
            sprite.Color = color;
            return sprite;
        }

        [Fact]
        public void AHigherDepthDrawsInFrontAndTextAboveAllSprites()
        {
            Run(() =>
            {
                Color[] pixels = Render(() =>
                {
                    SceneRenderer.DrawString(fonts.gamefont, "MMMM", new Vector2(600, 300), Color.Red);
                    // Red at depth 1 and blue at depth 0 share (100, 100). The pixel there must be
                    // red, so the higher depth draws in front.
                    Square(new Vector2(100, 100), 1, Color.Red).Draw(null);
                    Square(new Vector2(100, 100), 0, Color.Blue).Draw(null);
                    // A blue square at depth 2000 covers the text area, yet red must still appear
                    // somewhere in rows 300 to 339.
                    Square(new Vector2(640, 320), 2000, Color.Blue).Draw(null);
                });

                Assert.Equal(Color.Red, pixels[100 * 1280 + 100]);
                Assert.Contains(Color.Red, pixels[(300 * 1280)..(340 * 1280)]);
            });
        }

        [Fact]
        public void AdditiveSpritesAddTheirColours()
        {
            Run(() =>
            {
                Color[] pixels = Render(() =>
                {
                    Square(new Vector2(100, 100), 0, Color.Red).Draw(null);
                    RenderSprite light = Square(new Vector2(100, 100), 1, new Color(0, 255, 0));
                    light.BlendAdditive = true;
                    light.Draw(null);
                });

                // Red plus additive green at the same point gives (255, 255, 0).
                Assert.Equal(new Color(255, 255, 0), pixels[100 * 1280 + 100]);
            });
        }
    }
}
