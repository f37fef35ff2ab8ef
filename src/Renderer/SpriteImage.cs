/*
 * Pairs a texture with the source rectangle drawn from it. Width and Height are the rectangle's,
 * so the scaling in SceneRenderer and Particle works on the cut-out rather than the whole texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Renderer
{
    /// <summary>
    /// A rectangle of a texture.
    /// </summary>
    public class SpriteImage
    {
        public SpriteImage(Texture2D texture, Rectangle source)
        {
            Texture = texture;
            Source = source;
        }

        public Texture2D Texture { get; private set; }

        public Rectangle Source { get; private set; }

        public int Width
        {
            get { return Source.Width; }
        }

        public int Height
        {
            get { return Source.Height; }
        }
    }
}
