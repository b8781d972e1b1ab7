/*
 * A snowflake that falls 1 pixel per update while drifting 1 pixel sideways. The drift direction
 * flips whenever its timer passes TimeLimit. Scroll is used as its screen position, and the flake
 * flags itself Disposed past Y 800.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class Snowflake
    {
        Texture2D Img;
        Vector2 Offset;
        Vector2 Scroll;
        Vector2 Position;
        Camera2D Camera;
        Map CMap;
        public bool Disposed;
        int Direction;
        int Timer;
        int TimeLimit;

        public Snowflake(Texture2D texture, Vector2 scroll, int direction, int limit)
        {
            Img = texture;
            Direction = direction;
            Scroll = scroll;
            TimeLimit = limit;
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(Img, Scroll, Color.White);
        }

        public void Update()
        {
            // The step happens before the flip test. With TimeLimit 90, the flake drifts 91
            // updates one way, then flips and resets Timer.
            Timer++;
            if (Direction == 0)
            {
                Scroll.X += 1;
            }
            else
            {
                Scroll.X -= 1;
            }

            if (Timer > TimeLimit)
            {
                if (Direction == 0)
                {
                    Direction = 1;
                }
                else
                {
                    Direction = 0;
                }
                Timer = 0;
            }

            // Falling 1 pixel per update, a flake spawned at Y 0 is disposed after 801 updates.
            Scroll.Y += 1;
            if (Scroll.Y > 800)
            {
                Disposed = true;
            }
        }
    }
}
