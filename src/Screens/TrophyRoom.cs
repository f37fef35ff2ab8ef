/*
 * Shows a trophy room of nineteen wall mounts, each holding an earned trophy or a blank head, and
 * lets the player step a highlight through them to read each slot's name and description. The
 * constructor builds the mounts in a fixed order. It then walks them against the flag array from
 * Game1.GetTrophies to fill three lists (trophy sprites, names, descriptions) with one entry per
 * mount. HandleInput moves m_iHighlightedIndex through that order with wraparound and calls
 * RepositionHighlight. Draw reads the same index to pick a glow sprite and the text to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Renderer;
using PrototypeDefense;

namespace Screens
{
    public class TrophyRoom : Screen
    {
        RenderSprite m_bg;
        /// <summary>
        /// Glow shown behind the highlighted mount when it is on the front wall.
        /// </summary>
        RenderSprite m_highlight1;
        /// <summary>
        /// Glow for side-wall mounts, flipped horizontally by RepositionHighlight when the
        /// highlight is on the right wall.
        /// </summary>
        RenderSprite m_highlight2;
        /// <summary>
        /// Mount sprites in navigation order: indices 0 to 5 are the left wall, 6 to 12 the front
        /// wall, and 13 to 18 the mirrored right wall. Draw and RepositionHighlight depend on these
        /// ranges.
        /// </summary>
        List<RenderSprite> mounts;
        /// <summary>
        /// Kept parallel to mounts, as are names and descriptions: entry i in each belongs to mount
        /// i, so one index addresses all four lists.
        /// </summary>
        List<RenderSprite> trophies;
        List<string> names;
        List<string> descriptions;

        /// <summary>
        /// Index into mounts and the parallel lists, kept between 0 and mounts.Count - 1 by
        /// HandleInput.
        /// </summary>
        int m_iHighlightedIndex;

        RenderSprite m_backButton;
        string m_backButtonText;

        public TrophyRoom() : base(false, false, false)
        {
            m_backButton = SpriteManager.GetSprite("images/Buttons-Small/small_face_b", new Vector2(1000f, 620f), 1f);
            m_backButtonText = "Go Back";
            m_iHighlightedIndex = 0;
            mounts = new List<RenderSprite>();
            trophies = new List<RenderSprite>();
            names = new List<string>();
            descriptions = new List<string>();

            m_bg = SpriteManager.GetSprite("images/trophyroom/room", SceneRenderer.GetScreenDim() / 2f, -100f);
            m_highlight1 = SpriteManager.GetSprite("images/trophyroom/glowfront", SceneRenderer.GetScreenDim() / 2f, -10f);
            m_highlight2 = SpriteManager.GetSprite("images/trophyroom/glowside", SceneRenderer.GetScreenDim() / 2f, -10f);

            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(125, 285), 0));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(194, 214), -1));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(264, 145), -2));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(125, 485), -0.5f));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(194, 414), -1.5f));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(264, 345), -2.5f));

            // Places the side glow on mount 0 now because the index starts at 0 and
            // RepositionHighlight only runs after the first move. m_highlight1 stays at screen
            // center until then but is not drawn while the index is 0.
            m_highlight2.Position = mounts[0].Position;

            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(400, 130), -4));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(400, 290), -4));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(520, 130), -4.5f));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(640, 130), -5));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(760, 130), -5.5f));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(880, 130), -6));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountfront", new Vector2(880, 290), -6.5f));
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1010, 145), -2));
            // Negating the X scale mirrors the side mount so the right wall faces the left one.
            // The same step follows each of the six right-hand mounts.
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1080, 214), -1));
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1150, 285), 0));
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1010, 345), -2.5f));
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1080, 414), -1.5f));
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);
            mounts.Add(SpriteManager.GetSprite("images/trophyroom/mountside", new Vector2(1150, 485), -0.5f));
            mounts.Last().SurfaceScale = new Vector2(-mounts.Last().SurfaceScale.X, mounts.Last().SurfaceScale.Y);

            int i = 0;
            // One flag per mount, read by position i. The array needs at least mounts.Count (19)
            // entries, or t[i] throws an IndexOutOfRangeException.
            bool[] t = PrototypeDefense.Game1.GetTrophies();
            foreach (RenderSprite r in mounts)
            {
                // Each trophy gets its mount's depth plus 2.1; for example, a front mount at depth
                // -4 gives its trophy depth -1.9.
                float depth = r.Depth + 2f + 0.1f;
                if (t[i] == true)
                {
                    // Earned trophies load a per-slot image whose path ends in the mount index,
                    // such as trophy7 for mount 7.
                    trophies.Add(SpriteManager.GetSprite("images/trophyroom/trophy" + i, r.Position, depth));
                    // Every case appends exactly one name and one description, which keeps names
                    // and descriptions aligned with trophies.
                    switch (i)
                    {
                        case 0: 
                            names.Add("Snail"); 
                            descriptions.Add("This is your interpretation of an\naccomplishment? Good job, you passed a tutorial.\n...Go reward yourself with a pastrami sandwich\ntough guy."); break;
                        case 1: 
                            names.Add("Alien");
                            descriptions.Add("Nothing says threatening alien menace like\na flap-open trout jaw!"); break;
                        case 2: 
                            names.Add("Bomber");
                            descriptions.Add("Borne of magma and fire, the Bomber glows with\nancient fires.\nPlease do not touch the display,\nunder threat of eruption"); break;
                        case 3: 
                            names.Add("Mutant Alien");
                            descriptions.Add("Stronger and healthier than traditional aliens.\nThey look like beach-bums to me."); break;
                        case 4: 
                            names.Add("Bull");
                            descriptions.Add("Don't mess with the bulls, or you may in fact\nget the horns"); break;
                        case 5: 
                            names.Add("Armored Alien");
                            descriptions.Add("They've travelled all across space to find\nus, yet the height of their technology seems to be \na suit of armor."); break;
                        case 6: 
                            names.Add("Slime");
                            descriptions.Add("Even in death, we couldn't get that stupid smirk\noff its face"); break;
                        case 7: 
                            names.Add("Mega Slime");
                            descriptions.Add("We're still trying to figure out how these\nslimes form, but it may end up being one slime\nate six others"); break;
                        case 8: 
                            names.Add("Speedy Slime");
                            descriptions.Add("Angry like a chimpanzee in a tuxedo, and just\nas dangerous");    break;
                        case 9: 
                            names.Add("Tank Slime");
                            descriptions.Add("I know you're proud, but did you dismantle a\n tank just for this?");    break;
                        case 10: 
                            names.Add("Electrobyter");
                            descriptions.Add("... Stinkin slimes...");    break;
                        case 11: 
                            names.Add("Doug the Digger");
                            descriptions.Add("I know we're supposed to hate them, but they\nare just so cute!");         break;
                        case 12: 
                            names.Add("Dino Tooth");
                            descriptions.Add("We tried to get the whole head in here, but\nit got stuck in the doorframe.\nWe also broke your lamp, sorry.\n             Regards, The Trophy Installers");  break;
                        case 13: 
                            names.Add("Jetpack Hero");
                            descriptions.Add("You totally rocked that jetpack dude!"); break;
                        case 14: 
                            names.Add("Asteroid Belter");
                            descriptions.Add("Never forget... asteroids");    break;
                        case 15: 
                            names.Add("Winner is You!");
                            descriptions.Add("\"... and the bands played, and the people cheered.\"\n You saved us all, congratulations!");    break;
                        case 16: 
                            names.Add("Untouchable");
                            descriptions.Add("Won a level past level 7 without taking any damage.\nThat's some fancy fingerwork you got there!");    break;
                        case 17:
                            names.Add("Big Freakin Guns");
                            descriptions.Add("Give a man food and he'll be full for a day.\nTeach a man to hunt and he'll need more guns.\nYou've earned all the available guns in the game!"); break;
                        case 18: 
                            names.Add("Completionist");
                            descriptions.Add("An award for getting all the other awards?\nSure, why not? You earned it!"); break;
                        default: 
                            names.Add("Slot unused");
                            descriptions.Add("Slot will have a trophy later in development"); break;
                    }
                }
                else
                {
                    // Unearned slots share the blank head sprite and one name. Only the
                    // description, which states how to earn that slot, differs.
                    trophies.Add(SpriteManager.GetSprite("images/trophyroom/blankhead", r.Position, depth));
                    names.Add("Not Achieved Yet");
                    switch (i)
                    {
                        case 0:
                            descriptions.Add("Complete tutorial on hard to unlock"); break;
                        case 1:
                            descriptions.Add("Complete level 1 on hard to unlock"); break;
                        case 2:
                            descriptions.Add("Complete level 2 on hard to unlock"); break;
                        case 3:
                            descriptions.Add("Complete level 6 on hard to unlock"); break;
                        case 4:
                            descriptions.Add("Complete level 3 on hard to unlock"); break;
                        case 5:
                            descriptions.Add("Complete level 12 on hard to unlock"); break;
                        case 6: 
                            descriptions.Add("Complete level 9 on hard to unlock"); break;
                        case 7:
                            descriptions.Add("Complete level 10 on hard to unlock"); break;
                        case 8:
                            descriptions.Add("Complete level 11 on hard to unlock"); break;
                        case 9:
                            descriptions.Add("Complete level 16 on hard to unlock"); break;
                        case 10:
                            descriptions.Add("Complete level 21 on hard to unlock"); break;
                        case 11:
                            descriptions.Add("Complete level 23 on hard to unlock"); break;
                        case 12:
                            descriptions.Add("Complete level 26 on hard to unlock"); break;
                        case 13:
                            descriptions.Add("Win the Jetpack minigame level to unlock"); break;
                        case 14:
                            descriptions.Add("Win the Asteroid minigame level to unlock");  break;
                        case 15:
                            descriptions.Add("Win the game to unlock"); break;
                        case 16:
                            descriptions.Add("Complete level 8 or above without getting hurt\non Normal or Hard to unlock"); break;
                        case 17:
                            descriptions.Add("Get all the available weapons in the game to unlock"); break;
                        case 18:
                            descriptions.Add("Get every other trophy and win all levels\non Hard to unlock"); break;
                        default:
                            descriptions.Add("Rabble rabble roo"); break;
                    }
                }
                i++;
            }
        }

        public override void Draw(TimeTracker gameTime)
        {
            m_bg.Draw(gameTime);

            foreach (RenderSprite r in mounts)
                r.Draw(gameTime);

            foreach (RenderSprite r in trophies)
                r.Draw(gameTime);

            // Indices 6 to 12 are the front wall and get the front glow; every other index gets
            // the side glow. Both glows were already moved onto the highlighted mount by
            // RepositionHighlight, so only the choice of which one to draw is made here.
            if (m_iHighlightedIndex > 5 && m_iHighlightedIndex < 13)
                m_highlight1.Draw(gameTime);
            else
                m_highlight2.Draw(gameTime);

            {
                // Centers the name on x = 640 by subtracting half its measured width: a
                // 200-pixel-wide name starts at x = 540.
                float width = SceneRenderer.GetStringWidth(fonts.Arial20, names[m_iHighlightedIndex]);
                SceneRenderer.DrawString(fonts.Arial20, names[m_iHighlightedIndex], new Vector2(640 - width/2, 475), new Color(114, 112, 53));
                // The description is left-aligned at x = 320, and its embedded line breaks stack
                // the extra lines below.
                SceneRenderer.DrawString(fonts.CourierNewNormal16, descriptions[m_iHighlightedIndex], new Vector2(320, 520), new Color(114, 112, 53));

                m_backButton.Draw(gameTime);
                // The label is offset from the button sprite's position so it sits on the button
                // face.
                SceneRenderer.DrawString(fonts.CourierNewNormal16, m_backButtonText, m_backButton.Position + new Vector2(20, -15), Color.White);
            }
        }

        public override void HandleInput(TimeTracker gameTime)
        {
            // Down and right both step forward, and up and left both step back. Because the
            // backward check is an else-if, a single call moves the highlight by at most one slot.
            if (ControlManager.PressedDown(ControlManager.ActiveMenuIndex) 
                || ControlManager.PressedRight(ControlManager.ActiveMenuIndex))
            {
                m_iHighlightedIndex++;
                // Wraps past the last mount: stepping forward from 18 gives 19, which equals
                // mounts.Count, so the index returns to 0.
                if (m_iHighlightedIndex >= mounts.Count) 
                    m_iHighlightedIndex = 0;

                RepositionHighlight();
            }
            else if (ControlManager.PressedUp(ControlManager.ActiveMenuIndex)
                || ControlManager.PressedLeft(ControlManager.ActiveMenuIndex))
            {
                m_iHighlightedIndex--;
                // Stepping back from 0 gives -1, which wraps to mounts.Count - 1, that is 18.
                if (m_iHighlightedIndex < 0) 
                    m_iHighlightedIndex = mounts.Count - 1;

                RepositionHighlight();
            }

            // Either the back control or the B button leaves the room: the screen is popped first,
            // and a MenuScreen is then constructed.
            if (ControlManager.PressedBackButton(ControlManager.ActiveMenuIndex)
                || ControlManager.PressedButton(ControlManager.ActiveMenuIndex, Buttons.B))
            {
                Game1.PopScreen("");
                new MenuScreen();
            }
        }

        /// <summary>
        /// Moves both glows onto the highlighted mount; Draw shows only one of them. Indices above
        /// 12 are the mirrored right wall, so the side glow gets a negative X scale there and a
        /// positive one elsewhere. Math.Abs fixes the sign from the current magnitude, so repeated
        /// calls never toggle the flip back and forth.
        /// </summary>
        private void RepositionHighlight()
        {
            if (m_iHighlightedIndex > 12)
            {
                m_highlight2.SurfaceScale = new Vector2(-Math.Abs(m_highlight2.SurfaceScale.X), m_highlight2.SurfaceScale.Y);
            }
            else
            {
                m_highlight2.SurfaceScale = new Vector2(Math.Abs(m_highlight2.SurfaceScale.X), m_highlight2.SurfaceScale.Y);
            }

            m_highlight1.Position = mounts[m_iHighlightedIndex].Position;
            m_highlight2.Position = mounts[m_iHighlightedIndex].Position;
        }

        /// <summary>
        /// Left empty because every state change on this screen happens in HandleInput, and nothing
        /// in the room animates on its own.
        /// </summary>
        public override void Update(TimeTracker gameTime)
        {
        }
    }
}
