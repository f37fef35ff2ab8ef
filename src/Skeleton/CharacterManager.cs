using Microsoft.Xna.Framework;
using Renderer;

namespace Skeleton
{
    public enum AnimTypes
    {
        TALK = 7,
        WATCH = 9
    }

    /// <summary>
    /// A character wearing an outfit. The outfits' skeletons and art are missing: an outfit is one
    /// placeholder image drawn with its feet at the world position, and only the animation index
    /// and its clock are kept.
    /// </summary>
    public class CharacterManager
    {
        private RenderSprite m_sprite;
        private float m_fWorldScale;
        private int m_iAnimation;
        private float m_fAnimTime;

        public CharacterManager(string outfitPath)
        {
            m_sprite = SpriteManager.GetSprite(outfitPath, Vector2.Zero, 0);
            m_fWorldScale = 1.0f;
            AnimSpeed = 1.0f;
        }

        public Vector2 WorldPosition { get; set; }

        public float Depth { get; set; }

        public bool Mirror { get; set; }

        public float AnimSpeed { get; set; }

        public void SetAnimation(int animation, int blendMilli)
        {
            m_iAnimation = animation;
            m_fAnimTime = 0;
        }

        public void SetWorldScale(float scale)
        {
            m_fWorldScale = scale;
        }

        public void Update(TimeTracker gameTime)
        {
            m_fAnimTime += gameTime.ElapsedMilli * AnimSpeed;
        }

        /// <summary>
        /// Screens that leave Update out step the animation clock here, once a drawn frame.
        /// </summary>
        public void DrawUpdater(TimeTracker gameTime)
        {
            Update(gameTime);
        }

        public void Draw(TimeTracker gameTime)
        {
            Vector2 size = m_fWorldScale * new Vector2(m_sprite.Texture.Width, m_sprite.Texture.Height);
            m_sprite.SurfaceScale = new Vector2(Mirror ? -size.X : size.X, size.Y);
            m_sprite.Position = WorldPosition - new Vector2(0, size.Y / 2);
            m_sprite.Depth = Depth;
            m_sprite.Draw(gameTime);
        }
    }
}
