/*
 * Turns a content path into sprites. GetTexture loads each texture once and caches it by path,
 * either as the gamer picture for the special name or as a PNG under Content. GetImage wraps that
 * texture in a SpriteImage covering the whole texture or a given rectangle.
 * SceneRenderer.Initialize must already have run, because loading uses its Device.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Renderer
{
    /// <summary>
    /// Makes sprites from the PNG files under Content, each file loaded once.
    /// </summary>
    public static class SpriteManager
    {
        /// <summary>
        /// Stands for the signed-in gamer's picture in place of a file path.
        /// </summary>
        public const string SPECIAL_PAGE_NAME_GAMERPIC = "*gamerpic*";

        private static Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

        public static RenderSprite GetSprite(string path, Vector2 position, float depth)
        {
            return new RenderSprite(GetImage(path), position, depth);
        }

        public static RenderSprite GetSprite(string path, Rectangle source, Vector2 position, float depth)
        {
            return new RenderSprite(GetImage(path, source), position, depth);
        }

        public static SpriteImage GetImage(string path)
        {
            Texture2D texture = GetTexture(path);
            // Bounds covers the whole texture.
            return new SpriteImage(texture, texture.Bounds);
        }

        public static SpriteImage GetImage(string path, Rectangle source)
        {
            return new SpriteImage(GetTexture(path), source);
        }

        private static Texture2D GetTexture(string path)
        {
            Texture2D texture;
            if (!m_textures.TryGetValue(path, out texture))
            {
                if (path == SPECIAL_PAGE_NAME_GAMERPIC)
                {
                    texture = Gamer.GetGamerPicture(SceneRenderer.Device);
                }
                else
                {
                    // Alpha is premultiplied on load, which matches SpriteBatch's premultiplied
                    // AlphaBlend state.
                    texture = Texture2D.FromFile(SceneRenderer.Device, System.IO.Path.Combine(AppContext.BaseDirectory, "Content", path + ".png"), DefaultColorProcessors.PremultiplyAlpha);
                }
                // The gamer picture is cached under its special name like any file, so it is
                // fetched only once.
                m_textures[path] = texture;
            }
            return texture;
        }
    }
}
