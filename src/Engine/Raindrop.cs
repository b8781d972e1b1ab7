/*
 * A single raindrop whose Scroll vector is its screen position. Each Update moves it 3 pixels left
 * and 3 pixels down. Once it passes Y 800 it flags itself Disposed so its owner removes it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class Raindrop
    {
        Texture2D Img;
        Vector2 Offset;
        Vector2 Scroll;
        Vector2 Position;
        Camera2D Camera;
        Map CMap;
        public bool Disposed;

        public Raindrop(Texture2D texture, Vector2 scroll)
        {
            Img = texture;
            Scroll = scroll;
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(Img, Scroll, Color.White);
        }

        public void Update()
        {
            Scroll.X-=3;
            Scroll.Y+=3;
            if (Scroll.Y > 800)
            {
                Disposed = true;
            }
        }
    }
}
