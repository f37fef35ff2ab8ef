/*
 * Draws a timing indicator driven by a RateManager: for each of up to ten upcoming transitions, a
 * pair of markers sits left and right of a fixed centre target and closes in on it as the
 * manager's current timer nears that transition's time. Draw places the markers from
 * TransitionToIndex(i) minus CurTimer. Update fades them in; as the front transition comes within
 * 100 ms, it lights spotlights, a screen overlay and controller vibration, and it drops particle
 * trails at the positions the last Draw set. EscapeUpdate fades everything out, and Mark, MarkFail
 * and Unmark recolour only the front pair.
 */
using PrototypeDefense;
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using Renderer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rates
{
   public class RateVisualizer
    {
        /// <summary>
        /// Count of transitions shown at once; every marker list holds exactly this many, and index
        /// 0 is the front one that the marks, spotlights and widening act on.
        /// </summary>
        private const int maxNumToDraw = 10;
        private float m_fVisualizerHeight;
        /// <summary>
        /// Each index has four markers: Left and Right are the wider outer bars, cyan by default,
        /// and Left2 and Right2 are white inner bars at 0.6 of that width drawn at another depth.
        /// </summary>
        private List<RenderSprite> m_sprLeft;
        private List<RenderSprite> m_sprLeft2;
        private RenderSprite m_sprTarget;
        private List<RenderSprite> m_sprRight;
        private List<RenderSprite> m_sprRight2;

        private List<RenderSprite> m_spotLights;

        private RenderSprite m_overlay;

        private Vector2 m_vStartPosition;
        private RateManager m_manager;

        private int quickTime = 0;

        private int lastPlayTimer = 0;

        /// <summary>
        /// Colours carry the front pair's state: cyan unmarked, lime marked, gray failed. Only the
        /// outer bars change; the inner bars stay white.
        /// </summary>
        public void Mark()
        {
            m_sprLeft.First().Color = Color.Lime;
            m_sprRight.First().Color = Color.Lime;
        }

        /// <summary>
        /// True for both lime and gray, since anything but the default cyan counts as marked.
        /// </summary>
        public bool IsMarked()
        {
            return m_sprLeft.First().Color != Color.Cyan;
        }

        public void MarkFail()
        {
            m_sprLeft.First().Color = Color.Gray;
            m_sprRight.First().Color = Color.Gray;
        }

        public void Unmark()
        {
            m_sprLeft.First().Color = Color.Cyan;
            m_sprRight.First().Color = Color.Cyan;
        }

        /// <summary>
        /// Base width of the outer markers and the target; Draw grows the front pair to up to twice
        /// this near its hit time.
        /// </summary>
        float widthSpr = 60;
        public RateVisualizer(float visualizerHeight, RateManager manager)
        {
            m_spotLights = new List<RenderSprite>();
            // Five spotlights spaced at sixths of the screen width (1/6 to 5/6) on the bottom
            // edge, rotated by pi, narrowed to a third of their width, blended additively and
            // hidden until Update lights them.
            for (int l = 0; l < 5; l++)
            {
                m_spotLights.Add(SpriteManager.GetSprite("images/other/spotlight", new Vector2(SceneRenderer.GetScreenDim().X * ((l + 1) / 6f), SceneRenderer.GetScreenDim().Y), SceneRenderer.GetRand(1000,1005)));
                m_spotLights.Last().Rotation = (float)Math.PI;
                m_spotLights.Last().SurfaceScale = new Vector2(m_spotLights.Last().SurfaceScale.X / 3f, m_spotLights.Last().SurfaceScale.Y);
                m_spotLights.Last().BlendAdditive = true;
                m_spotLights.Last().Alpha = 0;
            }

            // Full-screen additive flash, scaled to twice the screen size about the centre, whose
            // alpha Update raises as the front transition nears.
            m_overlay = SpriteManager.GetSprite("images/controls/weaponCharge", SceneRenderer.GetScreenDim() / 2f, 10);
            m_overlay.BlendAdditive = true;
            m_overlay.Alpha = 0;
            m_overlay.SurfaceScale = SceneRenderer.GetScreenDim() * 2;

            m_manager = manager;
            m_fVisualizerHeight = visualizerHeight;
            // Centre of the visualizer: the target sits here and markers are offset horizontally
            // from it.
            m_vStartPosition = new Vector2(SceneRenderer.GetScreenDim().X / 2, 620);
            m_sprLeft = new List<RenderSprite>(maxNumToDraw);
            m_sprLeft2 = new List<RenderSprite>(maxNumToDraw);
            m_sprRight = new List<RenderSprite>(maxNumToDraw);
            m_sprRight2 = new List<RenderSprite>(maxNumToDraw);
            float depth = -600f / Game1.DepthDivisor;
            float depth2 = -550f / Game1.DepthDivisor;
            for (int i = 0; i < maxNumToDraw; i++)
            {
                m_sprLeft.Add(SpriteManager.GetSprite("images/controls/weaponCharge", new Vector2(), depth));
                // Initial position from the manager's transition and forgiveness times; Draw
                // overwrites it for every index whose transition time is non-negative.
                m_sprLeft.Last().Position = m_vStartPosition - manager.TransitionTime / 1000f * new Vector2(visualizerHeight - visualizerHeight * manager.ForgivenessTime / 1000f, 0);
                m_sprLeft.Last().WidthScale = widthSpr;
                m_sprLeft.Last().Color = Color.Cyan;
                m_sprLeft.Last().Alpha = 0;

                m_sprLeft2.Add(SpriteManager.GetSprite("images/controls/weaponCharge", new Vector2(), depth2));
                m_sprLeft2.Last().Position = m_vStartPosition - manager.TransitionTime / 1000f * new Vector2(visualizerHeight - visualizerHeight * manager.ForgivenessTime / 1000f, 0);
                m_sprLeft2.Last().WidthScale = widthSpr * 0.6f;
                m_sprLeft2.Last().Color = Color.White;
                m_sprLeft2.Last().Alpha = 0;

                m_sprRight.Add(SpriteManager.GetSprite("images/controls/weaponCharge", new Vector2(), depth));
                m_sprRight.Last().Position = m_vStartPosition + manager.TransitionTime / 1000f * new Vector2(visualizerHeight - visualizerHeight * manager.ForgivenessTime / 1000f, 0);
                m_sprRight.Last().WidthScale = widthSpr;
                m_sprRight.Last().Color = Color.Cyan;
                m_sprRight.Last().Alpha = 0;

                m_sprRight2.Add(SpriteManager.GetSprite("images/controls/weaponCharge", new Vector2(), depth2));
                m_sprRight2.Last().Position = m_vStartPosition - manager.TransitionTime / 1000f * new Vector2(visualizerHeight - visualizerHeight * manager.ForgivenessTime / 1000f, 0);
                m_sprRight2.Last().WidthScale = widthSpr * 0.6f;
                m_sprRight2.Last().Color = Color.White;
                m_sprRight2.Last().Alpha = 0;
            }

            m_sprTarget = SpriteManager.GetSprite("images/controls/weaponCharge", m_vStartPosition, 0.999f);
            m_sprTarget.Position = m_vStartPosition;
            m_sprTarget.WidthScale = widthSpr;
            m_sprTarget.Color = Color.White;
            m_sprTarget.Alpha = 0;
        }

        public void Update(TimeTracker gameTime)
        {
            // Adds FractionOfSecond each frame, so reaching full opacity takes about one second of
            // game time.
            if (m_sprTarget.Alpha < 1)
            {
                m_sprTarget.Alpha += gameTime.FractionOfSecond;
                if (m_sprTarget.Alpha > 1)
                {
                    m_sprTarget.Alpha = 1;
                }
            }

            quickTime += gameTime.ElapsedMilli;

            // Closeness is clamp((100 - |adjustedTimer|) / 100, 0, 1), so a transition 40 ms away,
            // before or after, gives 0.6.
            float hittableTimerMaximum = 100;
            for (int i = 0; i < maxNumToDraw; i++)
            {
                int nextCheckTimer = m_manager.TransitionToIndex(i);
                if (nextCheckTimer >= 0)
                {
                    int adjustedTimer = nextCheckTimer - m_manager.CurTimer;
                    if (i == 0)
                    {
                        foreach (RenderSprite s in m_spotLights)
                        {
                            float prevAlpha = s.Alpha;
                            // With closeness 0.6, each spotlight gets alpha 0.36, vibration is set
                            // to 0.3 and the overlay gets 0.6 / 7, about 0.086.
                            s.Alpha = Math.Min(Math.Max(0, (hittableTimerMaximum - Math.Abs(adjustedTimer)) / hittableTimerMaximum), 1) * 0.6f;
                            ControlManager.SetFlatVibration(ControlManager.ActiveMenuIndex, 0.5f * (float)Math.Min(Math.Max(0, (hittableTimerMaximum - Math.Abs(adjustedTimer)) / hittableTimerMaximum), 1));
                            // A spotlight switching on from fully transparent gets a new random
                            // angle within half a radian of pi and a random colour, so each
                            // transition lights differently.
                            if (s.Alpha > 0 && prevAlpha <= 0)
                            {
                                s.Rotation = SceneRenderer.GetRand((float)Math.PI - 0.5f, (float)Math.PI + 0.5f);
                                s.Color = new Color(SceneRenderer.GetRand(0, 1),
                                SceneRenderer.GetRand(0, 1),
                                SceneRenderer.GetRand(0, 1));
                            }
                        }
                        m_overlay.Alpha = Math.Min(Math.Max(0, (hittableTimerMaximum - Math.Abs(adjustedTimer)) / hittableTimerMaximum), 1) / 7;
                    }
                   
                }

                // All four markers of an index share one alpha, so only the outer left one is
                // tested and clamped.
                if (m_sprLeft[i].Alpha < 1)
                {
                    m_sprLeft[i].Alpha += gameTime.FractionOfSecond;
                    m_sprLeft2[i].Alpha += gameTime.FractionOfSecond;
                    m_sprRight[i].Alpha += gameTime.FractionOfSecond;
                    m_sprRight2[i].Alpha += gameTime.FractionOfSecond;
                    if (m_sprLeft[i].Alpha > 1)
                    {
                        m_sprLeft[i].Alpha = 1;
                        m_sprLeft2[i].Alpha = 1;
                        m_sprRight[i].Alpha = 1;
                        m_sprRight2[i].Alpha = 1;
                    }
                }

                // Uses positions from the previous Draw; a marker still at or left of -40 is
                // off-screen and leaves no trail.
                if (m_sprLeft[i].Position.X > -40f && quickTime > 50)
                {
                    // Both particles take the right marker's colour and width, so a marked front
                    // pair leaves lime or gray trails.
                    ParticleManager.GetParticle().Initialize(m_sprLeft[i].GetSpriteImage(), m_sprLeft[i].Position, m_sprLeft[i].Depth + 1, 400, new Vector2(), true, m_sprRight[i].Color, m_sprRight[i].Color, m_sprRight[i].WidthScale, 1f, true, new Vector2());
                    ParticleManager.GetParticle().Initialize(m_sprRight[i].GetSpriteImage(), m_sprRight[i].Position, m_sprRight[i].Depth + 1, 400, new Vector2(), true, m_sprRight[i].Color, m_sprRight[i].Color, m_sprRight[i].WidthScale, 1f, true, new Vector2());
                }
            }
            // Subtracting rather than zeroing keeps the remainder: 70 becomes 20. A frame longer
            // than 100 ms leaves quickTime above 50, so trails fire again on the next frame.
            if (quickTime > 50)
            {
                quickTime -= 50;
            }
        }

        public void EscapeUpdate(TimeTracker gameTime)
        {
            for (int i = 0; i < maxNumToDraw; i++)
            {
                // Only the left alphas fade and clamp at zero; the right markers copy them so each
                // pair stays in step, and the target follows index 0.
                m_sprLeft[i].Alpha -= gameTime.FractionOfSecond;
                m_sprLeft2[i].Alpha -= gameTime.FractionOfSecond;
              
                if (m_sprLeft[i].Alpha < 0)
                {
                    m_sprLeft[i].Alpha = 0;
                    m_sprLeft2[i].Alpha = 0;
                }
                m_sprRight[i].Alpha = m_sprLeft[i].Alpha;
                m_sprRight2[i].Alpha = m_sprLeft2[i].Alpha;
            }

            m_sprTarget.Alpha = m_sprLeft[0].Alpha;

            foreach (var v in m_spotLights)
            {
                // Spotlights and overlay fade ten times faster than the markers.
                v.Alpha -= gameTime.FractionOfSecond * 10;
                if (v.Alpha < 0)
                {
                    v.Alpha = 0;
                }
            }

            m_overlay.Alpha -= gameTime.FractionOfSecond * 10;
            if (m_overlay.Alpha < 0)
            {
                m_overlay.Alpha = 0;
            }
        }

        public void Draw(TimeTracker gameTime)
        {
            for (int i = 0; i < maxNumToDraw; i++)
            {
                int nextCheckTimer = m_manager.TransitionToIndex(i);
                // Converts milliseconds to pixels: a transition 2400 ms away sits one full
                // visualizer height from the centre on each side. With a height of 600, 1200 ms
                // away gives 300 pixels.
                float divisor = 2400f;
                if (nextCheckTimer >= 0)
                {
                    int adjustedTimer = nextCheckTimer - m_manager.CurTimer;
                    float hittableTimerMaximum = 100;

                    if (i == 0)
                    {
                        foreach (RenderSprite s in m_spotLights)
                        {
                            s.Draw(gameTime);
                        }
                        m_overlay.Draw(gameTime);
                        // The front pair widens with closeness: 60 when far, 120 exactly on time,
                        // with its inner bars at 0.6 of that (72).
                        m_sprLeft[i].WidthScale = widthSpr * (1f + Math.Min(Math.Max(0, (hittableTimerMaximum - Math.Abs(adjustedTimer)) / hittableTimerMaximum), 1));
                        m_sprRight[i].WidthScale = m_sprLeft[i].WidthScale;
                        m_sprLeft2[i].WidthScale = 0.6f * m_sprLeft[i].WidthScale;
                        m_sprRight2[i].WidthScale = 0.6f * m_sprLeft[i].WidthScale;
                    }
                    else
                    { 
                        m_sprLeft[i].WidthScale = widthSpr;
                        m_sprRight[i].WidthScale = widthSpr;
                        m_sprLeft2[i].WidthScale = 0.6f * m_sprLeft[i].WidthScale;
                        m_sprRight2[i].WidthScale = 0.6f * m_sprLeft[i].WidthScale;
                    }

                    // As adjustedTimer falls to zero the two sides meet at the target; once the
                    // time has passed it turns negative and the markers cross to the opposite
                    // sides.
                    m_sprLeft[i].Position = m_vStartPosition - new Vector2(adjustedTimer / divisor * m_fVisualizerHeight, 0);
                    m_sprLeft2[i].Position = m_vStartPosition - new Vector2(adjustedTimer / divisor * m_fVisualizerHeight, 0);
                    m_sprRight[i].Position = m_vStartPosition + new Vector2(adjustedTimer / divisor * m_fVisualizerHeight, 0);
                    m_sprRight2[i].Position = m_vStartPosition + new Vector2(adjustedTimer / divisor * m_fVisualizerHeight, 0);

                    // Markers whose transition is so far off that the left one is still left of
                    // -40 are skipped, and the right mirrors it, so one test covers the pair.
                    if (m_sprLeft[i].Position.X > -40f)
                    {
                        m_sprLeft[i].Draw(gameTime);
                        m_sprLeft2[i].Draw(gameTime);
                        m_sprRight[i].Draw(gameTime);
                        m_sprRight2[i].Draw(gameTime);
                    }
                }                
            }
            // The target is drawn last and even when no index has a pending transition.
            m_sprTarget.Draw(gameTime);
        }
    }
}
