/*
 * An in-game tile editor that does nothing unless the static Active flag is set. Initialize must
 * run first to load its textures and keep the camera and map it works on. Update reads the mouse
 * and keyboard each frame. It paints tile keys into Map.TileMap, picks keys from a palette shown
 * while the right button is held, scrolls the palette with the wheel, moves the camera, saves, and
 * swaps the scene's entities. Draw renders the palette, cursor, layer and slot, and it also
 * records MousePosition. Update paints at that recorded position, so a click uses the mouse as
 * seen at the last Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;



namespace Unicorn.Engine
{
    class Editor
    {
        Texture2D MouseImage;
        Texture2D PaletteBG;
        Texture2D Indicator;
        Vector2 MousePosition;
        Map Map;
        Camera2D Camera;
        SpriteFont font;
        /// <summary>
        /// Index within the visible palette page, 0 to 26 for the 3 by 9 grid. The key painted and
        /// highlighted is TileChoice + PaletteOffset * 3, so scrolling keeps the grid spot and
        /// changes the key.
        /// </summary>
        int TileChoice = 1;
        bool TilePalette = false;
        /// <summary>
        /// Number of palette rows scrolled past; each row holds three tile keys.
        /// </summary>
        int PaletteOffset = 0;
        /// <summary>
        /// Static, so the chosen slot is shared by every Editor; it is shown on screen and passed
        /// to Map.Save.
        /// </summary>
        public static int SaveSlot = 1;
        int CurrentLayer = (int)DrawLayer.ForegroundTerrain;
        /// <summary>
        /// Scroll wheel value from the previous Update, compared to find which way the wheel moved
        /// this frame.
        /// </summary>
        int PreviousWheel;
       /// <summary>
       /// Static switch checked first by Draw and Update; while it is false both return without
       /// doing anything.
       /// </summary>
       public static  bool Active = false;
        int EditMode = 0;


        /// <summary>
        /// Loads the cursor, indicator, palette background and font, and keeps the camera and map
        /// that painting and scrolling use.
        /// </summary>
        public void Initialize(ContentManager content, Camera2D camera,  Map map)
        {
            MouseImage = content.Load<Texture2D>("editor\\mouse");
            Indicator = content.Load<Texture2D>("editor\\indicator");
            Camera = camera;
            Map = map;
            font = content.Load<SpriteFont>("UI\\arial");
            PaletteBG = content.Load<Texture2D>("editor\\palette");
        }

        public void Draw(SpriteBatch batch)
        {
            if (Active)
            {



                if (TilePalette)
                {
                    // Scrolling keeps the offset between 0 and 43, the highest, which shows a
                    // first tile key of 129.
                    if (PaletteOffset > 43)
                    {
                        PaletteOffset = 43;
                    }
                    if (PaletteOffset < 0)
                    {
                        PaletteOffset = 0;
                    }


                    // The palette sits at x 1026, with tiles from x 1027 in 3 columns and 9 rows:
                    // 27 keys starting at PaletteOffset * 3. At offset 10 that is keys 30 to 56.
                    batch.Draw(PaletteBG, new Vector2(1026, 0), Color.White);
                    int Xcount = 0;
                    int Ycount = 0;
                    int TileKey = PaletteOffset * 3;
                    for (Ycount = 0; Ycount < 9; Ycount++)
                    {
                        for (Xcount = 0; Xcount < 3; Xcount++)
                        {

                            // The spikes layer draws its palette from TileSet3 and every other
                            // layer from TileSet, using the same keys.
                            if (CurrentLayer != (int)DrawLayer.ForegroundSpikes)
                            {
                                Map.TileSet.DrawTile(batch, new Vector2(1027 + Xcount * Map.TileW, Ycount * Map.TileH), TileKey);
                            }
                            else
                            {
                                Map.TileSet3.DrawTile(batch, new Vector2(1027 + Xcount * Map.TileW, Ycount * Map.TileH), TileKey);
                            }
                            if (TileKey == TileChoice + (PaletteOffset * 3))
                            {
                                batch.Draw(Indicator, new Vector2(1027 + Xcount * Map.TileW, Ycount * Map.TileH), Color.White);

                            }
                            TileKey += 1;
                        }

                    }

                }



                // The position stored here is the one Update paints or picks at on the next frame.
                MousePosition = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
                batch.Draw(MouseImage, MousePosition, Color.White);

                batch.DrawString(font, "Layer: " + CurrentLayer, new Vector2(0, 0), Color.White);
                batch.DrawString(font, "Map #: " + SaveSlot, new Vector2(0, 20), Color.White);

               
            }
            
        }

        public void Update()
        {
            if (Active)
            {
               
                MouseState state = Mouse.GetState();


                if (state.LeftButton == ButtonState.Pressed)
                {

                    if (Active)
                    {
                        if (!TilePalette)
                        {
                            // Screen to tile: the mouse is shifted by the camera position less 640
                            // and 360, then divided by TileW2 and TileH2. With the camera at
                            // (1000, 500), a mouse at (640, 360) lands on world point (1000, 500).
                            int MouseX = ((int)MousePosition.X + (int)Camera.Position.X - 640) / Map.TileW2;
                            int MouseY = ((int)MousePosition.Y + (int)Camera.Position.Y - 360) / Map.TileH2;
                            // The strict greater-than keeps row 0 and column 0 out, and the upper
                            // checks keep both indexes inside the map data's width and height.
                            if (MouseX > 0 && MouseY > 0 && MouseX < Map.Data.Width && MouseY < Map.Data.Height)
                            {
                                if (CurrentLayer == (int)DrawLayer.ForegroundTerrain)
                                {
                                    // Terrain writes the same key to the next layer as well, so
                                    // CurrentLayer + 1 matches every painted terrain cell.
                                    Map.TileMap[CurrentLayer, MouseX, MouseY] = TileChoice + (PaletteOffset * 3);
                                    Map.TileMap[CurrentLayer + 1, MouseX, MouseY] = TileChoice + (PaletteOffset * 3);
                                }
                                else
                                {
                                    Map.TileMap[CurrentLayer, MouseX, MouseY] = TileChoice + (PaletteOffset * 3);
                                }
                            }
                        }
                        else
                        {
                            // Picking works on the visible page: a click in the second column of
                            // the third row gives 1 + 2 * 3 = 7. Clicks left of x 1028 are
                            // ignored.
                            int MouseX = (int)MousePosition.X - 1028;
                            int MouseY = (int)MousePosition.Y;
                            if (MouseX >= 0)
                            {
                                TileChoice = MouseX / Map.TileW + ((MouseY / Map.TileH) * 3);
                            }
                        }
                    }
                }
                // The wheel is compared with the last frame. Scrolling down adds one row and
                // scrolling up removes one, one step per frame no matter how far the wheel moved,
                // and never past offsets 0 and 43, shown or not.
                if (PreviousWheel - Mouse.GetState().ScrollWheelValue > 0 && PaletteOffset < 43)
                {
                    PaletteOffset++;
                }
                if (PreviousWheel - Mouse.GetState().ScrollWheelValue < 0 && PaletteOffset > 0)
                {
                    PaletteOffset--;
                }

                PreviousWheel = Mouse.GetState().ScrollWheelValue;
                // The palette shows only while the right button is held; once it is released, left
                // clicks paint into the map again.
                if (Mouse.GetState().RightButton == ButtonState.Pressed)
                {
                    TilePalette = true;
                }
                else
                {
                    TilePalette = false;
                }

                // Moves 35 units per frame for each held arrow key, only in EditMode 1, so
                // opposite keys cancel out.
                int speed = 35;
                if (EditMode == 1)
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.Up))
                    {
                        Camera.Position -= (new Vector2(0, 1) * speed);
                    }
                    if (Keyboard.GetState().IsKeyDown(Keys.Down))
                    {
                        Camera.Position += (new Vector2(0, 1) * speed);
                    }
                    if (Keyboard.GetState().IsKeyDown(Keys.Left))
                    {
                        Camera.Position -= (new Vector2(1, 0) * speed);
                    }
                    if (Keyboard.GetState().IsKeyDown(Keys.Right))
                    {
                        Camera.Position += (new Vector2(1, 0) * speed);
                    }

                }
                // Fires every frame Z is held, so holding it saves many times, to the chosen slot.
                if (Keyboard.GetState().IsKeyDown(Keys.Z))
                {
                    Map.Save(SaveSlot);
                }
                if (Keyboard.GetState().IsKeyDown(Keys.P))
                {
                    // P calls Map.ResetObstructions on every frame the key is held.
                    Map.ResetObstructions();
                }
                if (Keyboard.GetState().IsKeyDown(Keys.O))
                {
                    // O disposes every entity, empties the list and turns on camera movement.
                    // After the first frame the list is already empty, so holding O only sets
                    // EditMode again.
                    foreach (Entity entity in SceneManager.Entities.Entities)
                    {
                        entity.Dispose();
                    }
                    SceneManager.Entities.Entities.Clear();
                    EditMode = 1;
                }

                if (Keyboard.GetState().IsKeyDown(Keys.I))
                {
                    if (SceneManager.Entities.Entities.Count == 0)
                    {
                        SceneManager.Entities.Entities.Add(new Unicorn.Game.Girl(SceneManager.Sim, SceneManager.Content, SceneManager.Camera));
                        EditMode = 0;
                    }
                }

                // With Left Shift held, F1 to F10 pick save slots 1 to 10, the level number Z saves
                // to in this world; loading a level sets its own. Without it, F1, F2 and F3 pick the
                // layer.
                if (Keyboard.GetState().IsKeyDown(Keys.F1))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 1;
                    }
                    else
                    {

                        CurrentLayer = (int)DrawLayer.BackgroundParallax;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F2))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 2;
                    }
                    else
                    {
                        CurrentLayer = (int)DrawLayer.ForegroundTerrain;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F3))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 3;
                    }
                    else
                    {
                        CurrentLayer = (int)DrawLayer.ForegroundSpikes;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F4))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 4;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F5))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 5;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F6))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 6;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F7))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 7;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F8))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 8;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F9))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 9;
                    }
                }
                if (Keyboard.GetState().IsKeyDown(Keys.F10))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.LeftShift))
                    {
                        SaveSlot = 10;
                    }
                }

               


            }
        }
        }
    }
