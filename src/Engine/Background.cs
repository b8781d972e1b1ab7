/*
 * Draws and animates the parallax scenery behind a level. Map.Reset picks one Background subclass
 * per background id and calls Initialize once with the content manager, camera and map. Map then
 * calls Update each frame and Draw during its first render pass. Each scene turns the camera
 * position into a tile coordinate and divides it by the map's size in tiles, giving how far
 * through the level the camera is. It scales that fraction into a pixel offset, so the backdrop
 * slides a fixed distance over the whole level. WindMillVillage also owns a Windmill and a Cloud
 * layer, which repeat the same offset math with their own scales.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    /// <summary>
    /// Base scene whose members are empty, so a subclass overrides only what it needs; none of the
    /// shown scenes draw with the second SpriteBatch.
    /// </summary>
    class Background
    {
        public virtual void Initialize(ContentManager content, Camera2D camera, Map map)
        {
        }
        public virtual void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
        }
        public virtual void Update()
        {
        }
    }

    class WindMillVillage : Background
    {
        Texture2D BG;
        Camera2D Camera;
        Map CMap;
        Vector2 Offset;
        Windmill Windmills = new Windmill();
        Cloud Clouds = new Cloud();

        public override void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\windmill\\windmill_BG");
            Camera = camera;
            CMap = map;
            Clouds.Initialize(content, camera, map);
            Windmills.Initialize(content, camera, map);
        }
        public override void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            // Order sets the layering: the backdrop first, then the windmill blades, then the
            // clouds on top.
            batch.Draw(BG, Offset, Color.White);
            Windmills.Draw(batch);
            Clouds.Draw(batch);
        }
        public override void Update()
        {
            Windmills.Update();
            Clouds.Update();
            Offset = new Vector2(0, 0);
            // Subtracting 320 and 120 and dividing by the grid spacing gives the camera's tile.
            // For example, camera X 6720 gives (6720-320)/64 = 100, and on a 200-wide map Offset.X
            // = -(100/200)*1280 = -640, so the image travels 1280 pixels sideways over the level
            // but only 20 vertically.
            float tileX = (Camera.Position.X - 320) / Map.TileW2;
            float tileY = (Camera.Position.Y - 120) / Map.TileH2;
            Offset.X = -(tileX / Map.Data.Width) * 1280;
            Offset.Y = -(tileY / Map.Data.Height) * 20;
        }
    }

    /// <summary>
    /// Cloud strip that scrolls sideways by itself and also follows the camera, with a larger
    /// vertical range than the backdrop (80 pixels against 20).
    /// </summary>
    class Cloud
    {
        Texture2D BG;
        Vector2 Offset;
        Vector2 Scroll;
        Camera2D Camera;
        Map CMap;

        public void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\windmill\\windmill_clouds");
            Offset = new Vector2(0, 0);
            Camera = camera;
            CMap = map;
        }
        public void Draw(SpriteBatch batch)
        {
            batch.Draw(BG, Offset + Scroll, Color.White);
            // A second copy one texture width to the left fills the gap the first copy leaves as
            // Scroll pushes it right, so the strip looks endless.
            batch.Draw(BG, Offset + Scroll + new Vector2(-BG.Width, 0), Color.White);
        }
        public void Update()
        {
            float tileX = (Camera.Position.X - 320) / Map.TileW2;
            float tileY = (Camera.Position.Y - 120) / Map.TileH2;
            Offset.X = -(tileX / Map.Data.Width) * 1280;
            Offset.Y = -(tileY / Map.Data.Height) * 80;
            // Moves one pixel per update. Wrapping at the texture width looks seamless because the
            // copy drawn at -Width then sits exactly where the first copy started.
            Scroll.X += 1;
            if (Scroll.X >= BG.Width)
                Scroll.X = 0;
        }
    }

    /// <summary>
    /// Spinning windmill blades at fixed spots in backdrop space, each with its own angle and
    /// speed, shifted by the same parallax offset as the backdrop.
    /// </summary>
    class Windmill
    {
        Texture2D Blade;
        Vector2 Offset;
        Camera2D Camera;
        Map CMap;
        /// <summary>
        /// Pivot in texture pixels. It is used as the rotation origin and also added to the
        /// position, so each Positions entry marks the top-left of the blade's unrotated box.
        /// </summary>
        Vector2 Center = new Vector2(52, 52);
        Vector2[] Positions = new Vector2[] { new Vector2(55, 245), new Vector2(504, 102), new Vector2(798, 335), new Vector2(1103, 65), new Vector2(1319, 298), new Vector2(1744, 208), new Vector2(1991, 45), new Vector2(2124, 318) };
        float[] Rotation = new float[9];
        float[] RotationSpeed = new float[9];
        Random rnd = new Random();

        public void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            Blade = content.Load<Texture2D>("levels\\windmill\\windmill_blade");
            Camera = camera;
            CMap = map;
            for (int i = 0; i < Rotation.Length; i++)
            {
                // Random start angle in [0, 6.28) and speed in [0.003, 0.013) radians per update,
                // so the blades don't turn in step.
                Rotation[i] = 6.28f * (float)rnd.NextDouble();
                RotationSpeed[i] = 0.01f * ((float)rnd.NextDouble() + 0.3f);
            }
        }
        public void AdjustSpeed()
        {
            for (int i = 0; i < Rotation.Length; i++)
                RotationSpeed[i] = 0.01f * ((float)rnd.NextDouble() + 0.3f);
        }
        public void Draw(SpriteBatch batch)
        {
            for (int i = 0; i < Positions.Length; i++)
                batch.Draw(Blade, Positions[i] + Offset + Center, null, Color.White, Rotation[i], Center, 1.0f, SpriteEffects.None, 0.0f);
        }
        public void Update()
        {
            int i;
            for (i = 0; i < Rotation.Length; i++)
            {
                Rotation[i] += RotationSpeed[i];
                // 6.28 is taken as a full turn. Subtracting it instead of zeroing keeps the
                // overshoot, so the spin stays smooth.
                if (Rotation[i] > 6.28f)
                    Rotation[i] = Rotation[i] - 6.28f;
            }
            Offset = new Vector2(0, 0);
            float tileX = (Camera.Position.X - 320) / Map.TileW2;
            float tileY = (Camera.Position.Y - 120) / Map.TileH2;
            Offset.X = -(tileX / Map.Data.Width) * 1280;
            Offset.Y = -(tileY / Map.Data.Height) * 20;
        }
    }

    class CrystalCave : Background
    {
        Texture2D BG;
        Camera2D Camera;
        Map CMap;
        Vector2 Offset;

        public override void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\cave\\cave_bg");
            Camera = camera;
            CMap = map;
        }
        public override void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            batch.Draw(BG, Offset, Color.White);
            batch.Draw(BG, Offset + new Vector2(BG.Width, 0), Color.White);
        }
        public override void Update()
        {
            float tileX = (Camera.Position.X - 320) / Map.TileW2;
            float tileY = (Camera.Position.Y - 120) / Map.TileH2;
            // Reduces tileX by the texture width until it is no larger, then maps it to at most
            // 300 pixels of sideways travel and 40 of vertical. Draw places a second copy one
            // width to the right to cover the seam.
            while (tileX > BG.Width)
                tileX -= BG.Width;
            Offset.X = -(tileX / Map.Data.Width) * 300;
            Offset.Y = -(tileY / Map.Data.Height) * 40;
        }
    }

    class RiverMountain : Background
    {
        Texture2D BG;
        Camera2D Camera;
        Map CMap;
        Vector2 Offset;
        Waterfall Fall;

        public override void Initialize(ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\mountain\\RainbowRiver_BG");
            Camera = camera;
            CMap = map;
            Fall = new Waterfall();
            Fall.Initialize(new Vector2(760, 1000), content, camera, map);
        }
        public override void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            batch.Draw(BG, Offset, Color.White);
            batch.Draw(BG, Offset + new Vector2(BG.Width, 0), Color.White);
            Fall.Draw(batch);
        }
        public override void Update()
        {
            float tileX = (Camera.Position.X - 320) / Map.TileW2;
            float tileY = (Camera.Position.Y - 120) / Map.TileH2;
            // Same wrap as the cave, but at half the texture width; Draw again adds a copy one
            // full width to the right.
            while (tileX > BG.Width / 2)
                tileX -= BG.Width / 2;
            Offset.X = -(tileX / Map.Data.Width) * 300;
            // The vertical range is far larger here, 1340 pixels. The clamp stops the image
            // sliding further up when the camera goes below the last row and tileY exceeds the map
            // height.
            Offset.Y = -(tileY / Map.Data.Height) * 1340;
            if (Offset.Y < -1340)
                Offset.Y = -1340;
            Fall.Update();
        }
    }
}
