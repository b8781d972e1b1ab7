/*
 * Draws single tiles cut from a grid texture whose cells step 84 pixels across and 80 down. Load
 * must run before DrawTile, which reads Image.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Unicorn.Engine
{
    class Tileset
    {

        private Texture2D Image;
        public int TileNumber = 3;

        public void DrawTile(SpriteBatch batch, Vector2 position, int tile)
        {

            // Tiles per row is Image.Width / 83; with a 249-pixel width that is 3, so tile 4 gives
            // x 1, y 1 and a source at (84, 80).
            int x = tile % (Image.Width / 83);
            int y = tile / (Image.Width / 83);
            TileNumber = 3 * (Image.Height / 80);

            Rectangle source = new Rectangle(x*83 + x, y*79 + y, 84, 80);

            batch.Draw(Image, position, source, Color.White);
        }

        public void Load(ContentManager content, string filename)
        {
            Image = content.Load<Texture2D>(filename);
        }

    }
}
