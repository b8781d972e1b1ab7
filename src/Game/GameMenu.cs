/*
 * The pause menu, with three choices: continue, restart and level select. Update moves Slot with
 * Up and Down and acts on A. Each press is latched in the shared LevelSelect.Pressed array, so
 * holding a key acts only once; the latch is cleared at the end of Update once the key or stick is
 * released. Restart and level select only fill in SceneManager.Transition's request fields, and
 * the transition carries them out later. Draw shows the selected slot with its highlighted
 * texture.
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
    class GameMenu
    {
        Texture2D Pause;
        /// <summary>
        /// Text and Select are indexed by slot, in the order given by the asset names.
        /// </summary>
        Texture2D[] Text = new Texture2D[3];
        Texture2D[] Select = new Texture2D[3];
        /// <summary>
        /// These are the screen positions for slots 0, 1 and 2.
        /// </summary>
        Vector2[] Positions = new Vector2[3] { new Vector2(470, 350), new Vector2(490, 440), new Vector2(410, 520) };
        /// <summary>
        /// Slot stays in 0..2 and starts at 0.
        /// </summary>
        int Slot;
        public GameMenu()
        {
            Pause = SceneManager.Content.Load<Texture2D>("UI\\pause\\pause");
            Text[0] = SceneManager.Content.Load<Texture2D>("UI\\pause\\continue");
            Text[1] = SceneManager.Content.Load<Texture2D>("UI\\pause\\restart");
            Text[2] = SceneManager.Content.Load<Texture2D>("UI\\pause\\select");
            Select[0] = SceneManager.Content.Load<Texture2D>("UI\\pause\\scontinue");
            Select[1] = SceneManager.Content.Load<Texture2D>("UI\\pause\\srestart");
            Select[2] = SceneManager.Content.Load<Texture2D>("UI\\pause\\sselect");
        }
        public void Draw(SpriteBatch batch)
        {
            batch.Draw(Pause, new Vector2(400, 50), Color.White);
            // Only the entry equal to Slot is drawn with its highlighted texture.
            for (int t = 0; t < 3; t++)
            {
                if (t != Slot)
                {
                    batch.Draw(Text[t], Positions[t], Color.White);
                }
                else
                {
                    batch.Draw(Select[t], Positions[t], Color.White);
                }
            }
        }
        public void Update()
        {
            // Any positive thumbstick Y counts as Up, so even a slight tilt moves the cursor.
            if (Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
            {
                // Pressed[2] is the Up latch: one step per press, with no auto-repeat while held.
                if (!LevelSelect.Pressed[2])
                {
                    // The cursor stops at the top; it does not wrap around.
                    if (Slot > 0)
                    {
                        Slot--;
                    }
                    LevelSelect.Pressed[2] = true;
                }

            }
            if (Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
            {
                if (!LevelSelect.Pressed[3])
                {
                    // The cursor stops at slot 2.
                    if (Slot < 2)
                    {
                        Slot++;
                    }
                    LevelSelect.Pressed[3] = true;
                }
            }
            if (Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
            {
                if (!LevelSelect.Pressed[4])
                {
                    Girl.APressed = true;
                    // Continue just closes the menu. The other two queue a wipe and return the
                    // cursor to Continue for the next time the menu opens.
                    switch (Slot)
                    {
                        case 0:
                            SceneManager.GameMenuOn = false;
                            break;
                        case 1:
                            // Setting World and Level makes the transition reload the current
                            // level once the screen is covered; GameMenu makes it close this menu
                            // at that moment.
                            SceneManager.Transition.Begin();
                            SceneManager.Transition.World = Map.World;
                            SceneManager.Transition.Level = Map.Level;
                            SceneManager.Transition.GameMenu = true;
                            Slot = 0;
                            break;
                        case 2:
                            SceneManager.Transition.Begin();
                            SceneManager.Transition.LevelSelect = true;
                            SceneManager.Transition.GameMenu = true;
                            Slot = 0;
                            break;
                    }
                    LevelSelect.Pressed[4] = true;
                }

            }
            // Pressed[0] and Pressed[1] (Left and Right) are cleared here too, although this menu
            // never sets them.
            if (!(Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed))
            {
                LevelSelect.Pressed[0] = false;
            }
            if (!(Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed))
            {
                LevelSelect.Pressed[1] = false;
            }
            if (!(Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0 || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed))
            {
                LevelSelect.Pressed[2] = false;
            }
            if (!(Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < 0 || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed))
            {
                LevelSelect.Pressed[3] = false;
            }
            if (!(Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed))
            {
                LevelSelect.Pressed[4] = false;
            }
        }
    }
}
