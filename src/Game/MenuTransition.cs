/*
 * A full-screen wipe run as a state machine. State -1 is idle. State 2 slides the wipe in from the
 * right, State 1 holds the screen covered for about 200 frames, and State 0 slides it off to the
 * right before returning to idle. Callers call Begin and set the public request fields; at frame
 * 100 of the hold the requests run and are then cleared. So a level change, a menu switch or a
 * death reset happens while the screen is hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Unicorn.Engine;

namespace Unicorn.Game
{
    class MenuTransition
    {
        /// <summary>
        /// The values are -1 idle, 2 sliding in, 1 holding and 0 sliding out.
        /// </summary>
        int State;
        Texture2D Wipe;
        int Delay;
        public bool LevelSelect;
        public int World;
        public int Level;
        public bool GameMenu;
        public bool Death;
        Vector2 Position;
        public MenuTransition()
        {
            Wipe = SceneManager.Content.Load<Texture2D>("transition");
            State = -1;
            World = -1;
            Level = -1;
        }
        public void Draw(SpriteBatch batch)
        {
            if (State != -1)
            {
                batch.Draw(Wipe, Position, Color.White);
            }
        }
        public void Begin()
        {
            // Begin does nothing unless idle, so repeated calls during a wipe don't restart it.
            if (State == -1)
            {
                // The wipe starts one texture width to the right of the screen origin.
                Position = Vector2.UnitX * Wipe.Width;
                State = 2;
            }
        }
        public void Reveal()
        {
            // Reveal skips the cover phase and starts sliding out from X = 0.
            Position = Vector2.Zero;
            State = 0;
        }
        public void Update()
        {
            switch (State)
            {
                default:
                    break;
                case 0:
                    // The wipe moves 20 pixels per frame; starting from 0 it leaves after 70
                    // frames.
                    if (Position.X < 1400)
                    {
                        Position.X += 20;
                    }
                    else
                    {
                        State = -1;
                    }
                    break;
                case 1:
                    Delay++;
                    // Delay rises by exactly one each frame, so the requests run exactly once, at
                    // frame 100.
                    if (Delay == 100)
                    {
                        if (LevelSelect)
                        {
                            SceneManager.SetLevelSelectMenu();
                        }
                        if (GameMenu)
                        {
                            SceneManager.GameMenuOn = false;
                        }
                        // A World other than -1 means a level load was requested, with Level
                        // paired to it.
                        if (World != -1)
                        {
                            SceneManager.LoadLevel(World, Level);
                        }
                        if (Death)
                        {
                            // The player returns to the last start point, with the time saved by a
                            // checkpoint and 3 HP.
                            Map.ResetEntities = true;
                            Girl.Body.Position = Map.StartPoint;
                            Girl.Rope.Dispose();
                            Girl.Unicorn.Destroy();
                            Girl.State = 2;
                            Girl.Obstructed = false;
                            Girl.Obstructed2 = false;
                            Girl.Body.LinearVelocity = Vector2.Zero;
                            Girl.Time = Map.Timer;
                            Girl.HP = 3;
                        }
                        // All requests are cleared so the next Begin starts clean.
                        GameMenu = false;
                        LevelSelect = false;
                        Death = false;
                        World = -1;
                        Level = -1;
                    }
                    if (Delay > 200)
                    {
                        Delay = 0;
                        State = 0;
                    }
                    break;
                case 2:
                    // The wipe slides left 20 pixels per frame until its X reaches -150 or less,
                    // then the hold begins.
                    if (Position.X > -150)
                    {
                        Position.X -= 20;
                    }
                    else
                    {
                        State = 1;
                    }
                    break;
            }
        }
    }
}
