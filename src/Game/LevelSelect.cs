/*
 * Runs the world-selection screen, which shows six level thumbnails per world and arrows to step
 * between five worlds, and holds the static progress record that decides which levels are locked.
 * SetLevelDone and SetMapFound write the shared SaveData with 1-based world numbers.
 * CanAccessLevel, HasMap, Draw and Update use the 0-based World field, so both sides land on
 * indices 1 to 30. Update moves a cursor Slot and, on A, either changes World or starts a
 * transition into the chosen level, and Draw renders that same state. Input is edge-triggered
 * through the static Pressed latches, which MainMenu shares.
 */
using System;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using Unicorn.Engine;

namespace Unicorn.Game
{
    /// <summary>
    /// Progress flags marked Serializable; each array has 31 entries so indices 1 to 30, one per
    /// world and level, fit, with index 0 left over.
    /// </summary>
    [Serializable()]
    public class SaveData
    {
        /// <summary>
        /// Written by SetLevelDone; for example world 2 level 3 writes index (2-1)*6+3 = 9.
        /// </summary>
        public bool[] Level = new bool[31];
        /// <summary>
        /// Written by SetMapFound with the same indexing; CanAccessLevel reads it to open each
        /// world's sixth slot and World 4.
        /// </summary>
        public bool[] Map = new bool[31];
    }

    /// <summary>
    /// Holds one screen's cursor and animation state; only Data and Pressed are static and outlive
    /// an instance.
    /// </summary>
    class LevelSelect
    {
        /// <summary>
        /// Static so progress outlives LevelSelect instances and the static setters can change it
        /// without an instance.
        /// </summary>
        public static SaveData Data = new SaveData();
        private Texture2D BG;
        private Texture2D ArrowLeft, ArrowRight, Lock, Star, Selector;
        /// <summary>
        /// One title image per world, indexed by the 0-based World.
        /// </summary>
        private Texture2D[] Names = new Texture2D[5];
        /// <summary>
        /// Index 0 stays empty; the constructor fills 1 to 30 in world-then-level order, matching
        /// World*6+level in Draw.
        /// </summary>
        private Texture2D[] Screen = new Texture2D[31];
        /// <summary>
        /// Slot is the cursor: 0 left arrow, 1–3 top row, 4–6 bottom row, 7 right arrow. World runs
        /// 0 to 4.
        /// </summary>
        private int Slot, World;
        /// <summary>
        /// Upper bound for Right, since the right arrow is slot 7.
        /// </summary>
        private int MaxSlot = 7;
        /// <summary>
        /// Pulsing scale of the selected arrow; Sizing is true while it shrinks.
        /// </summary>
        private float ASize = 1.0f;
        private bool Sizing;

        /// <summary>
        /// Latches for Left, Right, Up, Down and A; static, so MainMenu shares them and a key still
        /// held when screens change stays latched until released.
        /// </summary>
        public static bool[] Pressed = new bool[5];

        /// <summary>
        /// Top-left corners of the six thumbnails, three per row; entry Slot-1 belongs to cursor
        /// Slot.
        /// </summary>
        private Vector2[] Positions = 
        {
            new Vector2(427, 98),
            new Vector2(601, 98),
            new Vector2(774, 98),
            new Vector2(427, 218),
            new Vector2(601, 218),
            new Vector2(774, 218)
        };

        public LevelSelect()
        {
            BG = SceneManager.Content.Load<Texture2D>("UI\\worldmap_screen");
            Names[0] = SceneManager.Content.Load<Texture2D>("UI\\world_village");
            Names[1] = SceneManager.Content.Load<Texture2D>("UI\\world_mountain");
            Names[2] = SceneManager.Content.Load<Texture2D>("UI\\world_desert");
            Names[3] = SceneManager.Content.Load<Texture2D>("UI\\world_mushroom");
            Names[4] = SceneManager.Content.Load<Texture2D>("UI\\world_cave");
            ArrowLeft = SceneManager.Content.Load<Texture2D>("UI\\left arrow");
            ArrowRight = SceneManager.Content.Load<Texture2D>("UI\\right arrow");
            Lock = SceneManager.Content.Load<Texture2D>("UI\\lock");
            Selector = SceneManager.Content.Load<Texture2D>("UI\\selector");
            Star = SceneManager.Content.Load<Texture2D>("UI\\level_star");

            int Counter = 1;
            for (int I = 1; I < 6; I++)           
                for (int J = 1; J < 7; J++)
                {
                    Screen[Counter] = SceneManager.Content.Load<Texture2D>("UI\\Screens\\" + I + "-" + J);
                    Counter++;
                }
        }

        public static void SetLevelDone(int world, int level)
        {
            // Maps a 1-based world and level to the flat index: world 1 level 1 is 1, world 5
            // level 6 is 30.
            Data.Level[((world - 1) * 6) + level] = true;
        }

        public static void SetMapFound(int world, int level)
        {
            Data.Map[((world - 1) * 6) + level] = true;
        }

        /// <summary>
        /// Takes a 0-based world and a 1-based level, as Draw passes them.
        /// </summary>
        public bool CanAccessLevel(int world, int level)
        {
            if (level == 6) // map level
            {
                // Level 6 opens only when the maps of levels 1–5 in this world are all found;
                // world 0 checks Map indices 1 to 5.
                bool Unlock = true;
                for (int I = 1; I < 6; I++)
                    if (Data.Map[(world * 6) + I] == false)
                        Unlock = false;

                return Unlock;
            }

            if (level == 1)
            {
                if (world == 4)
                {
                    // World 4 instead needs the maps at indices 6, 12, 18 and 24, the sixth level
                    // of each earlier world.
                    if (Data.Map[6] && Data.Map[12] && Data.Map[18] && Data.Map[24])
                        return true;
                }
                else
                {
                    // Other worlds open once level 5 of the previous world is done, e.g. world 1
                    // checks index 5.
                    if (world == 0 || Data.Level[(world * 6) - 1])
                        return true;
                }

                return false;
            }

            // Levels 2 to 5 open once the previous level is done: world 0 level 3 checks index 2,
            // which SetLevelDone(1, 2) sets.
            return (level != 6 && level != 1) && Data.Level[world * 6 + level - 1];
        }

        /// <summary>
        /// 0-based world, 1-based level; world 1 level 2 reads index 8.
        /// </summary>
        public bool HasMap(int world, int level)
        {
            return Data.Map[world * 6 + level];
        }
        
        public void Draw(SpriteBatch batch)
        {
            batch.Draw(BG, Vector2.Zero, Color.White);
            // The selector frame sits 5 px left of and 3 px above the thumbnail; arrows get no
            // frame and pulse instead.
            if (Slot != 0 && Slot != 7)
                batch.Draw(Selector, Positions[Slot - 1] - new Vector2(5, 3), Color.White);
            batch.Draw(Names[World], Vector2.Zero, Color.White);

            // Thumbnails are drawn first, then locks, then stars, so locks and stars appear on
            // top.
            for (int I = 1; I < 7; I++)
                batch.Draw(Screen[World * 6 + I], Positions[I - 1], Color.White);
            for (int I = 0; I < 6; I++)
                if (!CanAccessLevel(World, I + 1))
                    batch.Draw(Lock, Positions[I], Color.White);
            for (int I = 0; I < 6; I++)
                if (HasMap(World, I + 1))
                    batch.Draw(Star, Positions[I], Color.White);

            // The selected arrow is scaled by ASize around its top-left corner; otherwise it is
            // drawn at normal size.
            if (World != 0)
            {
                if (Slot == 0)
                    batch.Draw(ArrowLeft, new Vector2(340, 163), null, Color.White, 0.0f, Vector2.Zero, new Vector2(ASize, ASize), SpriteEffects.None, 0.0f);
                else
                    batch.Draw(ArrowLeft, new Vector2(340, 163), Color.White);
            }

            if (World != 4)
            {
                // The right arrow is replaced by a lock while the next world's first level is
                // still closed.
                if (CanAccessLevel(World + 1, 1))
                {
                    if (Slot == 7)
                        batch.Draw(ArrowRight, new Vector2(898, 163), null, Color.White, 0.0f, Vector2.Zero, new Vector2(ASize, ASize), SpriteEffects.None, 0.0f);
                    else
                        batch.Draw(ArrowRight, new Vector2(898, 163), Color.White);
                }
                else
                    batch.Draw(Lock, new Vector2(916, 147), Color.White);
            }
        }

        public void Update()
        {

            if (SceneManager.CurrentSong != "Title") //If the current song isn't the title song, play the title song
            {
                SceneManager.PlaySong("TitlePiano");
            }
            if (Sizing == false) //While growing, enlarge the arrow until it reaches its largest size
            {
                // At 0.003 per update it takes about 100 updates to grow from 1.0 past 1.3, and as
                // many to shrink back.
                ASize += 0.003f;
                if (ASize > 1.3f)
                {
                    Sizing = true; // Start shrinking
                }
            }
            else
            {
                ASize -= 0.003f; //Shrink until the arrow is back to its normal size
                if (ASize < 1.0f)
                {
                    Sizing = false; // Start growing again
                }
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
                if (!Pressed[0] && Slot > 0)
                {
                    // The checks below make the decrement row-aware: from 4 it would reach 3, so
                    // it jumps to the left arrow (0); from 7 it would reach 6, so it goes to 3,
                    // the top row's end. From 1 it reaches 0 directly.
                    Slot--;

                    if (Slot + 1 == 4)
                        Slot = 0;
                    if (Slot + 1 == 7)
                        Slot = 3;

                    // Landing on an arrow restarts its pulse at normal size.
                    if (Slot == 7 || Slot == 0)
                        ASize = 1.0f;

                    Pressed[0] = true;
                }

            if (Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
                if (!Pressed[1] && Slot < MaxSlot)
                {
                    // From 3 the step would reach 4 on the next row, so it jumps to the right
                    // arrow; from 6 it reaches 7 directly.
                    Slot++;

                    if (Slot - 1 == 3)
                        Slot = 7;

                    if (Slot == 7 || Slot == 0)
                        ASize = 1.0f;

                    Pressed[1] = true;
                }

            if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
                if (!Pressed[2])
                {
                    // Up and Down move between rows by three and leave the arrows alone.
                    if (Slot != 0 && Slot != 7 && Slot >= 4)
                        Slot -= 3;

                    Pressed[2] = true;
                }

            if (Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
                if (!Pressed[3])
                {
                    if (Slot != 0 && Slot != 7 && Slot < 4)
                        Slot += 3;

                    Pressed[3] = true;
                }

            // These clamps run after every move: no right arrow in World 4 or while the next world
            // is locked, and no left arrow in World 0, so the cursor falls back to the nearest
            // thumbnail.
            if (Slot == 7 && World == 4) // Came from right
                Slot = 6;

            if (Slot == 7 && !CanAccessLevel(World + 1, 1)) // Came from right
                Slot = 6;

            if (Slot == 0 && World == 0)
                Slot = 1;


            if (Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
                if (!Pressed[4])
                {
                    // On an arrow, A changes the world and Slot stays put, so the clamps above may
                    // move it on the next update if the new world has no arrow there.
                    if (Slot == 0)
                        World--;

                    if (Slot == 7)
                        World++;

                    if (Slot != 0 && Slot != 7 && CanAccessLevel(World, Slot))
                    {
                        // World goes back to 1-based for the transition, and Slot is the 1-based
                        // level.
                        SceneManager.Transition.Begin();
                        SceneManager.Transition.World = World + 1;
                        SceneManager.Transition.Level = Slot;
                    }

                    Pressed[4] = true;
                }

            // Each latch clears only when every input for that direction is released; a centred
            // thumbstick counts as released.
            if (Keyboard.GetState().IsKeyDown(Keys.Left) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X >= 0)
                if (GamePad.GetState(PlayerIndex.One).DPad.Left != ButtonState.Pressed)
                    Pressed[0] = false;

            if (Keyboard.GetState().IsKeyDown(Keys.Right) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X <= 0)
                if (GamePad.GetState(PlayerIndex.One).DPad.Right != ButtonState.Pressed)
                    Pressed[1] = false;

            if (Keyboard.GetState().IsKeyDown(Keys.Up) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y <= 0)
                if (GamePad.GetState(PlayerIndex.One).DPad.Up != ButtonState.Pressed)
                    Pressed[2] = false;

            if (Keyboard.GetState().IsKeyDown(Keys.Down) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y >= 0)
                if (GamePad.GetState(PlayerIndex.One).DPad.Down != ButtonState.Pressed)
                    Pressed[3] = false;

            if (Keyboard.GetState().IsKeyDown(Keys.A) == false)
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
                    Pressed[4] = false;
        }
    }
}
