/*
 * Runs the title menu with three entries: new game, load game and save slot. A flower spins beside
 * the highlighted entry, and a second flower shows the chosen save slot. Update moves Slot with
 * Up/Down and acts on A, reusing LevelSelect.Pressed as its latches, so a key held through a
 * screen change is not read again as a new press. Draw renders the entries from the same Slot,
 * Rotation and Save state.
 */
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
    class MainMenu
    {
        private Texture2D Background;
        /// <summary>
        /// Text, Flower, Rotation and Positions are parallel arrays indexed by menu entry 0 to 2.
        /// </summary>
        private Texture2D[] Text = new Texture2D[3];
        private Texture2D[] Flower = new Texture2D[3];

        private float[] Rotation = new float[3];

        private SpriteFont Font;

        /// <summary>
        /// Chosen save slot, cycling 1 to 3; static so it outlives the menu instance. Draw uses
        /// Save-1 to pick a flower.
        /// </summary>
        public static int Save = 1;

        /// <summary>
        /// Highlighted entry: 0 new game, 1 load game, 2 save slot.
        /// </summary>
        private int Slot = 0;

        private Vector2[] Positions = new Vector2[3]
    {
        new Vector2(570, 450),
        new Vector2(570, 500),
        new Vector2(570, 560)
    };

        public MainMenu()
        {
            Background = SceneManager.Content.Load<Texture2D>("Title");
            Font = SceneManager.Content.Load<SpriteFont>("UI\\arial");

            Text[0] = SceneManager.Content.Load<Texture2D>("UI\\main\\newgame");
            Text[1] = SceneManager.Content.Load<Texture2D>("UI\\main\\loadgame");
            Text[2] = SceneManager.Content.Load<Texture2D>("UI\\main\\saveslot");

            Flower[0] = SceneManager.Content.Load<Texture2D>("UI\\main\\newf");
            Flower[1] = SceneManager.Content.Load<Texture2D>("UI\\main\\loadf");
            Flower[2] = SceneManager.Content.Load<Texture2D>("UI\\main\\slotf");
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(Background, Vector2.Zero, Color.White);
            for (int I = 0; I < 3; I++)
            {
                batch.Draw(Text[I], Positions[I], Color.White);
                // Each flower rotates about its own centre, placed 25 px left of and 25 px below
                // the entry's corner; only the highlighted entry's Rotation changes.
                batch.Draw(Flower[I], Positions[I] - new Vector2(25, -25), null, Color.White, Rotation[I], new Vector2(Flower[I].Width / 2, Flower[I].Height / 2), 1.0f, SpriteEffects.None, 0.0f);

                // The save-slot entry also shows flower Save-1, 200 px to the right, so slot 1
                // shows the new-game flower.
                if (I == 2)
                    batch.Draw(Flower[Save - 1], Positions[I] + (Vector2.UnitX * 200), Color.White);
            }
        }

        public void Update()
        {
            // Adds 0.01 rad per update and wraps near a full turn (6.28), so one turn takes 628
            // updates.
            Rotation[Slot] += 0.01f;
            if (Rotation[Slot] > 6.28f)
                Rotation[Slot] = Rotation[Slot] - 6.28f;

            // Requested on every update while the menu runs.
            SceneManager.PlaySong("Title");

            if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
                if (!LevelSelect.Pressed[2])
                {
                    // Up and Down stop at the first and last entry rather than wrapping.
                    if (Slot > 0)
                        Slot--;

                    LevelSelect.Pressed[2] = true;
                }

            if (Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
                if (!LevelSelect.Pressed[3])
                {
                    if (Slot < 2)
                        Slot++;

                    LevelSelect.Pressed[3] = true;
                }

            if (Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
                if (!LevelSelect.Pressed[4])
                {
                    // Entry 0 begins a transition flagged for the level select. Entry 1 requests a
                    // storage device in load mode and switches to the level select menu. Entry 2
                    // only cycles Save, so 3 goes back to 1.
                    switch (Slot)
                    {
                        case 0:
                            SceneManager.Transition.Begin();
                            SceneManager.Transition.LevelSelect = true;
                            break;
                        case 1:
                            SceneManager.DeviceMenu.RequestDevice();
                            SceneManager.DeviceMenu.SaveMode = false; 
                            SceneManager.SetLevelSelectMenu();
                            break;
                        case 2:
                            Save++;
                            if (Save > 3)
                                Save = 1;
                            break;
                    }

                    LevelSelect.Pressed[4] = true;
                }

            // Releases are checked for all five latches, including Left and Right, which this menu
            // never sets, so they are clear when LevelSelect reads them.
            if (Keyboard.GetState().IsKeyDown(Keys.Left) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X >= 0)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Left != ButtonState.Pressed)
                {
                    LevelSelect.Pressed[0] = false;
                }
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Right) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X <= 0)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Right != ButtonState.Pressed)
                {
                    LevelSelect.Pressed[1] = false;
                }
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Up) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y <= 0)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Up != ButtonState.Pressed)
                {
                    LevelSelect.Pressed[2] = false;
                }
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Down) == false && GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y >= 0)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Down != ButtonState.Pressed)
                {
                    LevelSelect.Pressed[3] = false;
                }
            }

            // A counts as released only when both the key and the pad button are up.
            if (Keyboard.GetState().IsKeyDown(Keys.A) == false)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
                {
                    LevelSelect.Pressed[4] = false;
                }
            }
        }
    }
}
