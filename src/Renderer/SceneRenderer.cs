/*
 * Defers all drawing for a frame. AddSprite and DrawString only append to lists; Render, called
 * once at the end of the frame, draws the sprites sorted by depth, then all text on top, then
 * clears both lists. Initialize must run before anything else, because it creates the SpriteBatch,
 * loads one SpriteFont per fonts value and sets Device, which SpriteManager uses to load textures.
 * All state is static and shared by every screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Renderer
{
    /// <summary>
    /// Each value's name is also the font asset loaded from fonts/ under the content root.
    /// </summary>
    public enum fonts
    {
        Comic,
        gamefont,
        Gigi,
        Normal,
        Arial20,
        CourierNewNormal16,
        bouncefont,
        hudfont
    }

    /// <summary>
    /// Collects the sprites and text of a frame and draws them when it ends: sprites by depth, a
    /// higher depth in front whatever the call order, and all text above every sprite.
    /// </summary>
    public static class SceneRenderer
    {
        private struct SpriteDraw
        {
            public SpriteImage Image;
            public Vector2 Position;
            public Vector2 Origin;
            public Vector2 Scale;
            public float Rotation;
            public Color Color;
            public SpriteEffects Effects;
            public float Depth;
            public bool Additive;
        }

        private struct TextDraw
        {
            public fonts Font;
            public string Text;
            public Vector2 Position;
            public Color Color;
            public Vector2 Scale;
        }

        private static SpriteBatch m_batch;
        private static Dictionary<fonts, SpriteFont> m_fonts;
        private static Random m_rand = new Random();
        private static List<SpriteDraw> m_lSprites = new List<SpriteDraw>();
        private static List<TextDraw> m_lText = new List<TextDraw>();

        public static GraphicsDevice Device { get; private set; }

        public static void Initialize(GraphicsDevice device, ContentManager content)
        {
            Device = device;
            m_batch = new SpriteBatch(device);
            m_fonts = new Dictionary<fonts, SpriteFont>();
            foreach (fonts f in Enum.GetValues(typeof(fonts)))
            {
                // The asset name is the enum name, such as fonts/Comic; a missing asset makes Load
                // throw at startup.
                m_fonts[f] = content.Load<SpriteFont>("fonts/" + f);
            }
        }

        public static Vector2 GetScreenDim()
        {
            // A fixed value equal to the back-buffer size Game1 asks for, not read from the
            // device.
            return new Vector2(1280, 720);
        }

        /// <summary>
        /// The inner 90% of the screen.
        /// </summary>
        public static Rectangle GetScreenSafeArea()
        {
            // 5% margins on each side: 1280 × 0.05 = 64 and 720 × 0.05 = 36, which leaves 1152 ×
            // 648.
            return new Rectangle(64, 36, 1152, 648);
        }

        public static float GetRand(float min, float max)
        {
            // Uniform in [min, max), using one Random shared by all callers.
            return min + (float)m_rand.NextDouble() * (max - min);
        }

        public static void DrawString(fonts font, string text, Vector2 position, Color color)
        {
            DrawString(font, text, position, color, Vector2.One);
        }

        public static void DrawString(fonts font, string text, Vector2 position, Color color, Vector2 scale)
        {
            m_lText.Add(new TextDraw { Font = font, Text = text, Position = position, Color = color, Scale = scale });
        }

        public static float GetStringWidth(fonts font, string text)
        {
            return m_fonts[font].MeasureString(text).X;
        }

        public static bool FontHasCharacters(fonts font, string text)
        {
            // Newlines pass without being in the font, because SpriteFont treats them as line
            // breaks.
            return text.All(c => c == '\n' || m_fonts[font].Characters.Contains(c));
        }

        /// <summary>
        /// Queues a sprite; size is in pixels (a negative X mirrors it) and origin is the pivot in
        /// pixels from the top-left corner.
        /// </summary>
        public static void AddSprite(SpriteImage image, Vector2 position, Vector2 origin, Vector2 size, float rotation, Color color, float depth, bool additive)
        {
            // A zero size would give a zero scale and then a division by zero for the origin, so
            // such a sprite is dropped.
            if (size.X == 0 || size.Y == 0)
            {
                return;
            }
            // Scale comes from the wanted pixel size: a 128-wide image asked for at 64 gets 0.5,
            // and a 64-pixel origin becomes 128 in texture pixels, which is what SpriteBatch
            // expects.
            Vector2 scale = new Vector2(Math.Abs(size.X) / image.Width, Math.Abs(size.Y) / image.Height);
            m_lSprites.Add(new SpriteDraw
            {
                Image = image,
                Position = position,
                Origin = origin / scale,
                Scale = scale,
                Rotation = rotation,
                Color = color,
                Effects = size.X < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                Depth = depth,
                Additive = additive
            });
        }

        /// <summary>
        /// Draws and clears what the frame queued.
        /// </summary>
        public static void Render()
        {
            bool bBegun = false;
            bool bAdditive = false;
            // OrderBy is stable, so sprites at equal depth keep the order they were added in.
            foreach (SpriteDraw s in m_lSprites.OrderBy(s => s.Depth))
            {
                // A new batch begins only when the blend mode differs from the previous sprite's
                // in depth order, so alternating additive and normal sprites costs one batch per
                // switch.
                if (!bBegun || s.Additive != bAdditive)
                {
                    if (bBegun)
                    {
                        m_batch.End();
                    }
                    // Deferred mode draws in submission order, so the depth sort above decides the
                    // layering.
                    m_batch.Begin(SpriteSortMode.Deferred, s.Additive ? BlendState.Additive : BlendState.AlphaBlend);
                    bBegun = true;
                    bAdditive = s.Additive;
                }
                m_batch.Draw(s.Image.Texture, s.Position, s.Image.Source, s.Color, s.Rotation, s.Origin, s.Scale, s.Effects, 0);
            }
            if (bBegun)
            {
                m_batch.End();
            }

            // Text gets its own default batch after all sprites, so it always lies on top.
            m_batch.Begin();
            foreach (TextDraw t in m_lText)
            {
                m_batch.DrawString(m_fonts[t.Font], t.Text, t.Position, t.Color, 0, Vector2.Zero, t.Scale, SpriteEffects.None, 0);
            }
            m_batch.End();

            // Both lists are cleared after drawing, so every frame starts empty.
            m_lSprites.Clear();
            m_lText.Clear();
        }
    }
}
