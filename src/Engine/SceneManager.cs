/*
 * Owns the game's global state and routes each frame by State: 0 main menu, 1 level select, 2 in
 * game. Initialize builds audio, physics, the map and the sprite batches, and loads level 1-1
 * without music so a world is ready behind the menus. In game, Update steps physics, map, entities
 * and the editor unless the game menu is open. Draw renders map pass 0, then the player, then map
 * pass 1. The transition overlay and the save-device menu update in every state.
 */
using System;
using Unicorn.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Unicorn.Engine
{
    class SceneManager
    {
        public static Camera2D Camera = new Camera2D();
        public static PhysicsSimulator Sim;
        public static Map CurrentMap = new Map();
        Editor editor = new Editor();
        public static EntityManager Entities = new EntityManager();
        FarseerGames.FarseerPhysicsDemos.PhysicsSimulatorView View;
        public static ContentManager Content;

        Unicorn.Game.LevelSelect LevelSelect;
        Unicorn.Game.MainMenu MainMenu;
        Unicorn.Game.GameMenu GameMenu;

        public static int State = 0;//0-main menu 1-level select 2-ingame
        public static bool GameMenuOn = false;

        SpriteBatch Batch,BGBatch,Overlay;
        public static Unicorn.Game.SaveDeviceMenu DeviceMenu;
        public static GameTime Time;


        public static AudioEngine engine;
        public static SoundBank msoundBank;
        public static WaveBank mwaveBank;
        public static string CurrentSong;
        public static Cue CurrentCue;

        public static GraphicsDevice Device;

        
        public static MenuTransition Transition;

        /// <summary>
        /// Only starts a cue when the name differs, so reloading a level of the same world keeps
        /// the song playing instead of stacking a second copy; a new song stops the one before.
        /// </summary>
        public static void PlaySong(String Name)
        {
            if (Name != CurrentSong)
            {
                if (CurrentCue != null)
                    CurrentCue.Stop(AudioStopOptions.Immediate);
                CurrentCue = msoundBank.GetCue(Name);
                CurrentCue.Play();
                CurrentSong = Name;
            }
        }
        public void Initialize(ContentManager content, GraphicsDevice device)
        {
            Device = device;
            
            engine = new AudioEngine("Content\\Music\\mua.xgs");
            msoundBank = new SoundBank(engine, "Content\\Music\\music.xsb");
            mwaveBank = new WaveBank(engine, "Content\\Music\\music.xwb");
            
            Content = content;
            TileList.Init();

            // Gravity points down (+Y) at 300.
            Sim = new PhysicsSimulator(new Vector2(0, 300));
            View = new FarseerGames.FarseerPhysicsDemos.PhysicsSimulatorView(Sim);
            View.EnablePerformancePanelView = false;

            View.EnableVerticeView = true;
            View.EnableEdgeView = false;
            View.EnableGridView = false;
            View.EnableCoordinateAxisView = false;
            View.EnableAABBView = false;
            View.VerticeColor = Color.White;
            View.LoadContent(device, content);
            
            // NoMusic makes Load skip its song choice, so loading level 1-1 at startup starts no
            // world song; it is cleared right after.
            Map.NoMusic = true;
            // Starts with four layers on a 200x100 grid; Load replaces these sizes with the level
            // file's own.
            CurrentMap.Initialize(content, Camera, Sim,4,200,100);
            Batch = new SpriteBatch(device);
            BGBatch = new SpriteBatch(device);
            Overlay = new SpriteBatch(device);

            editor.Initialize(content, Camera, CurrentMap);
            CurrentMap.Load(1, 1);
            Map.NoMusic = false;
            ResetPlayer();
            LevelSelect = new Unicorn.Game.LevelSelect();
            MainMenu = new Unicorn.Game.MainMenu();
            GameMenu = new Unicorn.Game.GameMenu();
            DeviceMenu = new Unicorn.Game.SaveDeviceMenu();
            Transition = new MenuTransition();
            
        }
        /// <summary>
        /// Disposes the entity at index 0, clears the list and adds a fresh Girl, so the player
        /// always sits at index 0, where Draw looks for it.
        /// </summary>
        public static void ResetPlayer()
        {
            if(Entities.Entities.Count>0)
                Entities.Entities[0].Dispose();
            Entities.Entities.Clear();

            Entities.Entities.Add(new Girl(Sim,Content, Camera));
        }
        public void Draw()
        {

            switch (State)
            {
                case 2:
                    // The world batch uses the camera's view matrix, while BGBatch and Overlay
                    // draw in screen space. BGBatch ends before Batch, so the backdrop is
                    // submitted first and world tiles land on top.
                    Batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Camera.ViewTransformationMatrix());
                    BGBatch.Begin();
                    Overlay.Begin();
                    CurrentMap.Draw(0, Batch, BGBatch, Overlay);
                    if (Entities.Entities.Count > 0)
                        Entities.Entities[0].Draw(Batch, Overlay);
                    CurrentMap.Draw(1, Batch, BGBatch, Overlay);

                    BGBatch.End();
                    Batch.End();
                    // Batch is restarted without the camera matrix, so the editor draws in screen
                    // space.
                    Batch.Begin();
                    editor.Draw(Batch);
                    Batch.End();
                    if (GameMenuOn)
                    {
                        GameMenu.Draw(Overlay);
                    }
                    // Overlay stays open until here, so whatever the player and the game menu draw
                    // into it lands above the world.
                    Overlay.End();
                    break;
                case 1:
                    Batch.Begin();
                    LevelSelect.Draw(Batch);
                    Batch.End();
                    break;
                case 0:
                    Batch.Begin();
                    MainMenu.Draw(Batch);
                    Batch.End();
                    break;
            }
            // Drawn in every state, above that state's own output.
            Overlay.Begin();
            Transition.Draw(Overlay);
            
            Overlay.End();

        }

        public void Update(GameTime gameTime)
        {
            switch (State)
            {
                case 2:
                Time = gameTime;
                // An open game menu pauses physics, map, entities and the editor.
                if(!GameMenuOn)
                {
                
                    // Turns the frame's millisecond part into seconds; with Game1's 10 ms fixed
                    // step this is 0.01.
                    Sim.Update((gameTime.ElapsedGameTime.Milliseconds * 0.001f));
                    CurrentMap.Update();
                    Entities.Update(gameTime);
                    editor.Update();
                }
                    else
                    {
                        GameMenu.Update();
                    }
                 break;
                case 1:
                    LevelSelect.Update();
                    break;

                case 0:
                    MainMenu.Update();
                    break;
            }
            Transition.Update();
            DeviceMenu.Update();
        }

        public static void LoadLevel(int world, int level)
        {
            // Sets the state before loading. The player is reset here and again at the end of
            // Map.Load.
            State = 2;
            ResetPlayer();
            CurrentMap.Load(world, level);
        }
        public static void SetLevelSelectMenu()
        {
            State = 1;
        }
        public static void SetMainMenu()
        {
            State = 0;
        }
        public static void SetGame()
        {
            State = 2;
        }
    }
}
