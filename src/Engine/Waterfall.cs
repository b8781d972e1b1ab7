/*
 * Draws a waterfall texture that scrolls downward and wraps seamlessly, shifted by camera
 * parallax. Two copies are drawn, one directly above the other. Scroll.Y grows by 1 each update
 * and resets at the texture height, so the upper copy takes the lower one's place without a gap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class Waterfall
    {
        Texture2D BG;
        Vector2 Offset;
        Vector2 Scroll;
        Vector2 Position;
        Camera2D Camera;
        Map CMap;

        public void Initialize(Vector2 position, ContentManager content, Camera2D camera, Map map)
        {
            BG = content.Load<Texture2D>("levels\\mountain\\waterfall");
            Offset = new Vector2(0, 0);
            Camera = camera;
            CMap = map;
            Position = position;
        }
        public void Draw(SpriteBatch batch)
        {
            batch.Draw(BG, Position + Offset + Scroll, Color.White);
            batch.Draw(BG, Position + Offset + Scroll + new Vector2(0, -BG.Height), Color.White);
        }

        public void Update()
        {
            float dX, dY;
            dX = (Camera.Position.X - 320) / Map.TileW2;
            dY = (Camera.Position.Y - 120) / Map.TileH2;

            // Subtracts whole texture widths until dX is no larger than BG.Width.
            while (dX > BG.Width)
                dX -= BG.Width;

            // The vertical parallax spans 1340 pixels across the map height and is clamped so it
            // never goes past -1340.
            Offset.X = -(dX / Map.Data.Width) * 300;
            Offset.Y = -(dY / Map.Data.Height) * 1340;
           
            if (Offset.Y < -1340)
            {
                Offset.Y = -1340;
            }
            Scroll.Y += 1;
            if (Scroll.Y >= BG.Height)
                Scroll.Y = 0;
        }
    }
}
