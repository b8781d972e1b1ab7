#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Unicorn.Engine;
#endregion

namespace Unicorn
{
    /// <summary>
    /// Shared back-buffer size, 1280 by 720; the parallax math in the backgrounds assumes a
    /// 1280-pixel-wide screen.
    /// </summary>
    public class Resolution
    {
        public static int Width = 1280, Height = 720;
    }
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ContentManager content;
        FarseerGames.FarseerPhysics.PhysicsSimulator physicsSimulator;

        SceneManager Scene = new SceneManager();
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);
            content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The back-buffer size must be applied before the scene is initialized, because sprite
            // batches and the physics view are created against this device.
            graphics.PreferredBackBufferWidth = Resolution.Width;
            graphics.PreferredBackBufferHeight = Resolution.Height;
            graphics.ApplyChanges();
            IsFixedTimeStep = true;
            // A fixed step of 10 ms gives 100 updates per second, so the physics step in the scene
            // is usually 0.01 seconds.
            TargetElapsedTime = new TimeSpan(0,0,0,0,10);
            // The scene loads audio, tiles and the first map here, so the graphics device must
            // already exist.
            Scene.Initialize(content, graphics.GraphicsDevice);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Unloads everything loaded through this content manager, including textures the scene
            // and map still hold.
            content.Unload();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Either the pad Back button or Escape exits at once, in every scene state.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();
            Scene.Update(gameTime);
            base.Update(gameTime);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            Scene.Draw();
            base.Draw(gameTime);
        }
    }
}
