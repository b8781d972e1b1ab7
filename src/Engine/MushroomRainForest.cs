/*
 * Draws the rainforest background with parallax and fills the screen with falling rain. Update
 * turns the camera position into a tile offset, then scales it by the map size. Across the whole
 * map width the background shifts up to 400 pixels left and 40 pixels up. Update also spawns new
 * drops, drops finished ones and moves the rest, and Draw renders them on the second SpriteBatch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class MushroomRainForest : Background
    {
        Texture2D BG;
        Texture2D RaindropTexture;
        Camera2D Camera;
        Map CMap;
        private List<Raindrop> Raindrops = new List<Raindrop>();
        Vector2 Offset;
        private Random rnd;

        #region Methods

        public override void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\mushroom\\mushroom_rainforest_BG");
            RaindropTexture = content.Load<Texture2D>("levels\\mushroom\\rain");
            Camera = camera;
            CMap = map;
            rnd = new Random();
        }
        public override void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            batch.Draw(BG, Offset, Color.White);

            foreach (Raindrop R in this.Raindrops)
            {
                R.Draw(batch2);
            }
        }
        public override void Update()
        {
            float dX, dY;
            dX = (Camera.Position.X - 320) / Map.TileW2;
            dY = (Camera.Position.Y - 120) / Map.TileH2;

            Offset = new Vector2(0, 0);

            // Offset.X is the camera's fraction of the map width times 400. Halfway across the
            // map, the background is drawn 200 pixels to the left.
            Offset.X = -(dX / Map.Data.Width) * 400;

            Offset.Y = -(dY / (Map.Data.Height)) * 40;

            // There are 40 spawn columns, 50 pixels apart. Each column has a 1-in-20 chance per
            // update, so about two drops appear per update.
            for (int i = 0; i < 40; i++)
            {
                if (rnd.Next(20) == 2)
                {
                    this.Raindrops.Add(new Raindrop(RaindropTexture, new Vector2(i * 50, 0)));
                }
            }

            // Finished drops are collected first, because removing from Raindrops inside its own
            // foreach would throw InvalidOperationException.
            List<Raindrop> Removes = new List<Raindrop>();

            foreach (Raindrop R in this.Raindrops)
            {
                if (R.Disposed)
                {
                    Removes.Add(R);
                }
            }

            foreach (Raindrop R in Removes)
            {
                this.Raindrops.Remove(R);
            }

            // A drop flagged during this pass is removed on the next Update, so it is drawn once
            // more.
            foreach (Raindrop R in this.Raindrops)
            {
                R.Update();
            }


        }
        #endregion
    }
}
