/*
 * Draws the snow-desert background with parallax and a stream of drifting snowflakes. The camera's
 * tile offset, as a fraction of the map size, moves the background up to 400 pixels left and 50
 * pixels up. Update spawns flakes, removes disposed ones and moves the rest, and Draw renders them
 * on the second SpriteBatch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class SnowDesert : Background
    {
        Texture2D BG;
        Texture2D RaindropTexture;
        Camera2D Camera;
        Map CMap;
        private List<Snowflake> Raindrops = new List<Snowflake>();
        Vector2 Offset;
        private Random rnd;

        #region Methods

        public override void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\snow\\snowdesert_BG_WIP");
            RaindropTexture = content.Load<Texture2D>("levels\\snow\\snow");
            Camera = camera;
            CMap = map;
            rnd = new Random();
        }
        public override void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            batch.Draw(BG, Offset, Color.White);

            foreach (Snowflake R in this.Raindrops)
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

            // Offset.X is the camera's fraction of the map width times 400, and Offset.Y is its
            // fraction of the map height times 50.
            Offset.X = -(dX / Map.Data.Width) * 400;

            Offset.Y = -(dY / (Map.Data.Height)) * 50;

            for (int i = 0; i < 40; i++)
            {
                if (rnd.Next(20) == 2)
                {
                    // Each new flake gets a starting drift direction of 0 or 1 and a sway period
                    // from 90 to 199 updates, since Random.Next excludes its upper bound.
                    this.Raindrops.Add(new Snowflake(RaindropTexture, new Vector2(i * 50, 0), rnd.Next(2), rnd.Next(90,200)));
                }
            }

            // Flakes are gathered in a separate list before removal, because changing Raindrops
            // while enumerating it throws.
            List<Snowflake> Removes = new List<Snowflake>();

            foreach (Snowflake R in this.Raindrops)
            {
                if (R.Disposed)
                {
                    Removes.Add(R);
                }
            }

            foreach (Snowflake R in Removes)
            {
                this.Raindrops.Remove(R);
            }

            // A flake that crosses the bottom during this loop is removed on the next Update.
            foreach (Snowflake R in this.Raindrops)
            {
                R.Update();
            }
        }
        #endregion
    }
}
