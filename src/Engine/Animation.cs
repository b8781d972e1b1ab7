/*
 * Draws one frame of a sprite-sheet animation, where each cell is Width by Height pixels and cells
 * are laid out in rows. The caller supplies the frame index, and this code turns it into a source
 * rectangle on the sheet, optionally playing it backwards. It also picks the rotation origin,
 * which can be a fixed rope-grip point instead of the frame centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
	class Animation
	{
		private Texture2D Image;
		private int Width;
		private int Height;
		public int Frames;
		public int Speed;
        public int EndState;
        public bool Reverse, RopeCenterR, RopeCenterL;
		
		public Animation(string filename, int width, int height, int speed, int endstate)
		{
			Image = SceneManager.Content.Load<Texture2D>(filename);
			Width = width;
			Height = height ;
			Speed = speed;
            EndState = endstate;
			// Frames is the last valid frame index, not a count. For example, a 1800-pixel-wide
			// sheet with Width 180 has 10 cells, so Frames = 8 and frames 0 through 8 play.
			Frames = (Image.Width / Width) - 2;
		}



        public int TileNumber = 3;
        public void DrawTile(SpriteBatch batch, Vector2 position, int tile)
        {
        }

		public void Draw(SpriteBatch batch, int Frame, Vector2 Position, float Rotation)
		{
            int x;
            int y;
            // The origin defaults to the frame centre. RopeCenterL is tested after RopeCenterR, so
            // its point wins if both flags are set.
            Vector2 C = new Vector2(Width / 2, Height / 2);
            if (this.RopeCenterR)
            {
                C = new Vector2(44,30);
            }
            if (this.RopeCenterL)
            {
                C = new Vector2(40, 39);
            }
            if (Reverse)
            {
                // Reverse mirrors the index: with Frames = 8, frame 0 draws cell 8 and frame 8
                // draws cell 0.
                Frame = Frames - Frame;
            }
			// Each row holds Image.Width / Width - 1 cells. The expression x * (Width - 1) + x
			// reduces to x * Width, so cell 3 on a 180-wide sheet starts at pixel 540.
			x = Frame % ((Image.Width / Width) - 1);
			y = Frame / ((Image.Width / Width) - 1);
			Rectangle rect = new Rectangle(x * (Width - 1) + x, y * (Height - 1) + y , Width, Height);
            batch.Draw(Image, Position, rect, Color.White, Rotation, C, 1.0f, SpriteEffects.None, 1);
		}
        /// <summary>
        /// Works the same as the untinted Draw, but passes the tint colour c to SpriteBatch instead
        /// of white.
        /// </summary>
        public void Draw(SpriteBatch batch, int Frame, Vector2 Position, float Rotation, Color c)
        {
            int x;
            int y;
            Vector2 C = new Vector2(Width / 2, Height / 2);
            if (this.RopeCenterR)
            {
                C = new Vector2(44, 30);
            }
            if (this.RopeCenterL)
            {
                C = new Vector2(40, 39);
            }
            if (Reverse)
            {
                Frame = Frames - Frame;
            }
            x = Frame % ((Image.Width / Width) - 1);
            y = Frame / ((Image.Width / Width) - 1);
            Rectangle rect = new Rectangle(x * (Width - 1) + x, y * (Height - 1) + y, Width, Height);
            batch.Draw(Image, Position, rect, c, Rotation, C, 1.0f, SpriteEffects.None, 1);
        }
	}
}
