/*
 * Menu button that draws a text label and shows its highlight sprite only while it is selected. It
 * takes two delegates: one runs on activation after a select sound plays, and one runs each time
 * the button gains selection. Update keeps the sprite at the button's global position.
 */
using Renderer;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Screens
{
    public class HighlightButton : Button
    {
        private string m_text;
        private RenderSprite m_spr;
        public delegate void SelectFunc();
        private SelectFunc m_activation, m_selectFunc;
        private bool m_bSelected;
        private float m_fStringWidth;
        public HighlightButton(Vector2 pos, RenderSprite spr, string s, SelectFunc fActivate, SelectFunc fSelect) : base(pos)
        {
            m_bSelected = false;

            m_spr = spr;
            m_text = s;
            m_activation = fActivate;
            m_selectFunc = fSelect;

            Position = pos;
            m_spr.Position = GlobalPosition;
            // The button's height comes from the sprite's surface scale. The label width is
            // measured once here and reused on every draw.
            m_fHeight = m_spr.SurfaceScale.Y;
            m_fStringWidth = SceneRenderer.GetStringWidth(fonts.Gigi, m_text);
        }

        public override void Activate()
        {
            SoundEffect select = SoundManager.GetSoundEffect("sounds/menus/select");
            SoundManager.AddSoundToPlay(select, 0.5f, 0, 0);

            m_activation();
        }

        public override void Draw(TimeTracker gameTime)
        {
            if(m_bSelected)
                m_spr.Draw(gameTime);

            Color c=Color.Black;
            if (Disabled)
                c = Color.DarkRed;
            // The label is centred horizontally on the sprite position and raised 25 units. It is
            // drawn in dark red when the button is disabled and in black otherwise.
            SceneRenderer.DrawString(fonts.Gigi, m_text, m_spr.Position - new Vector2(m_fStringWidth/2, 25), c, new Vector2(1,1));
        }

        public override void Deselect()
        {
            m_bSelected = false;
        }

        public override void Select(bool firstSelect)
        {
            m_bSelected = true;
            // firstSelect is ignored, so every selection runs the select delegate.
            m_selectFunc();
        }

        public override void Enter(int index)
        {
            
        }

        public override void Exit(int index)
        {
            
        }

        public override void Update(TimeTracker gameTime)
        {
            m_spr.Position = GlobalPosition;
        }

        public override bool IsMoving()
        {
            return false;
        }
    }
}
