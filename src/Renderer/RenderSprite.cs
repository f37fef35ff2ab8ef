using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Renderer
{
    /// <summary>
    /// An image placed on the screen. Position is where the origin lies, by default the centre;
    /// SurfaceScale is the drawn size in pixels.
    /// </summary>
    public class RenderSprite
    {
        private SpriteImage m_image;
        private Vector2? m_vOrigin;

        public RenderSprite(SpriteImage image, Vector2 position, float depth)
        {
            m_image = image;
            Position = position;
            Depth = depth;
            SurfaceScale = new Vector2(image.Width, image.Height);
            Color = Color.White;
            Alpha = 1.0f;
        }

        public Vector2 Position { get; set; }

        public Color Color { get; set; }

        public float Alpha { get; set; }

        public float Rotation { get; set; }

        public Vector2 SurfaceScale { get; set; }

        public float WidthScale
        {
            get { return SurfaceScale.X; }
            set { SurfaceScale = new Vector2(value, SurfaceScale.Y); }
        }

        public float Depth { get; set; }

        /// <summary>
        /// The pivot in drawn pixels from the top-left corner; until set, the centre.
        /// </summary>
        public Vector2 Origin
        {
            get { return m_vOrigin ?? new Vector2(Math.Abs(SurfaceScale.X), Math.Abs(SurfaceScale.Y)) / 2.0f; }
            set { m_vOrigin = value; }
        }

        public bool BlendAdditive { get; set; }

        public Texture2D Texture
        {
            get { return m_image.Texture; }
        }

        public SpriteImage GetSpriteImage()
        {
            return m_image;
        }

        public void Draw(TimeTracker gameTime)
        {
            if (Alpha > 0)
            {
                SceneRenderer.AddSprite(m_image, Position, Origin, SurfaceScale, Rotation, Color * Math.Min(Alpha, 1.0f), Depth, BlendAdditive);
            }
        }
    }
}
