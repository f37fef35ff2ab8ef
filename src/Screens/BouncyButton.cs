/*
 * A menu button that slides along its slide direction. Enter places it SLIDE_DISTANCE pixels off
 * along that direction with a goal of zero offset, and Exit sets the goal back off screen. After a
 * delay that depends on the button's index, Update moves the offset toward the goal at a fixed
 * speed. While the button is selected, Draw grows the sprite by up to 12% on a rectified sine.
 * Activate queues the select sound and calls the given delegate.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Renderer;

namespace Screens
{
    /// <summary>
    /// A menu button that slides in and out along its direction and bounces while selected. Its
    /// text is centred on the sprite; with two lines the upper one goes on top.
    /// </summary>
    public class BouncyButton : Button
    {
        public delegate void SelectFunc();

        private const float SLIDE_DISTANCE = 1400.0f;
        private const float SLIDE_SPEED = 4000.0f;

        private RenderSprite m_sprite;
        private Vector2 m_vSize;
        private string m_lowerLine;
        private string m_upperLine;
        private SelectFunc m_activation;
        private Vector2 m_vSlideDirection;
        private Vector2 m_vOffset;
        private Vector2 m_vGoalOffset;
        private int m_iDelay;
        private bool m_bSelected;
        private float m_fBounceTimer;

        public BouncyButton(Vector2 pos, RenderSprite sprite, string text, SelectFunc fActivate, Vector2 slideDirection)
            : this(pos, sprite, text, null, fActivate, slideDirection)
        {
        }

        public BouncyButton(Vector2 pos, RenderSprite sprite, string lowerLine, string upperLine, SelectFunc fActivate, Vector2 slideDirection)
            : base(pos)
        {
            m_sprite = sprite;
            // The sprite's scale when the button is made becomes the base size that the bounce
            // multiplies.
            m_vSize = sprite.SurfaceScale;
            m_lowerLine = lowerLine;
            m_upperLine = upperLine;
            m_activation = fActivate;
            m_vSlideDirection = slideDirection;
            // Height given to the base Button: the sprite's height plus 6 pixels.
            m_fHeight = m_vSize.Y + 6;
        }

        public override void Activate()
        {
            SoundEffect select = SoundManager.GetSoundEffect("sounds/menus/select");
            // Queued at half volume with no delay, so it plays on the next SoundManager.Update.
            SoundManager.AddSoundToPlay(select, 0.5f, 0, 0);
            m_activation();
        }

        public override void Select(bool firstSelect)
        {
            m_bSelected = true;
            // Restarts the bounce from its rest size.
            m_fBounceTimer = 0;
        }

        public override void Deselect()
        {
            m_bSelected = false;
        }

        /// <summary>
        /// Slides in from off screen; each later button of the list starts a little later.
        /// </summary>
        public override void Enter(int index)
        {
            m_vOffset = m_vSlideDirection * SLIDE_DISTANCE;
            m_vGoalOffset = Vector2.Zero;
            // 60 ms per index, so the fourth button (index 3) starts 180 ms after the first.
            m_iDelay = index * 60;
        }

        public override void Exit(int index)
        {
            m_vGoalOffset = m_vSlideDirection * SLIDE_DISTANCE;
            m_iDelay = index * 60;
        }

        public override bool IsMoving()
        {
            // The exact comparison works because Update snaps the offset onto the goal on the last
            // step.
            return m_vOffset != m_vGoalOffset;
        }

        public override void Update(TimeTracker gameTime)
        {
            // The bounce timer keeps running during the delay.
            m_fBounceTimer += gameTime.FractionOfSecond;
            if (m_iDelay > 0)
            {
                m_iDelay -= gameTime.ElapsedMilli;
                return;
            }
            Vector2 toGoal = m_vGoalOffset - m_vOffset;
            float step = SLIDE_SPEED * gameTime.FractionOfSecond;
            // Moves SLIDE_SPEED pixels a second and lands exactly on the goal once the remaining
            // distance is within one step; the 1400 pixels take 1400 / 4000 = 0.35 s.
            m_vOffset = toGoal.Length() <= step ? m_vGoalOffset : m_vOffset + Vector2.Normalize(toGoal) * step;
        }

        public override void Draw(TimeTracker gameTime)
        {
            Vector2 centre = GlobalPosition + m_vOffset;
            // Scale runs from 1.0 to 1.12; |sin(6t)| repeats every π/6 s, so each bounce takes
            // about 0.52 s.
            float bounce = m_bSelected ? 1.0f + 0.12f * Math.Abs((float)Math.Sin(m_fBounceTimer * 6.0f)) : 1.0f;
            m_sprite.Position = centre;
            m_sprite.SurfaceScale = m_vSize * bounce;
            m_sprite.Draw(gameTime);

            if (m_upperLine == null)
            {
                // A single line is raised 14 pixels, while two lines sit at −28 and 0.
                DrawLine(m_lowerLine, centre - new Vector2(0, 14));
            }
            else
            {
                DrawLine(m_upperLine, centre - new Vector2(0, 28));
                DrawLine(m_lowerLine, centre);
            }
        }

        private void DrawLine(string text, Vector2 position)
        {
            // Centred horizontally by half its measured width; the position gives the top of the
            // text.
            SceneRenderer.DrawString(fonts.Comic, text, position - new Vector2(SceneRenderer.GetStringWidth(fonts.Comic, text) / 2, 0), Color.Black);
        }
    }
}
