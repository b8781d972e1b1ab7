/*
 * Draws a line by turning the line texture to the segment's angle and stretching it along the
 * segment's length. Load must run before Draw, because Draw reads the texture's size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    /// <summary>
    /// Draws straight lines by stretching the soft-edged texture DrawHelp makes.
    /// </summary>
    class LineBrush
    {
        Texture2D Texture;
        int Thickness;
        Color Color;

        public LineBrush(int thickness, Color color)
        {
            Thickness = thickness;
            Color = color;
        }

        public void Load(GraphicsDevice device)
        {
            Texture = DrawHelp.CreateLineTexture(device, Thickness, Color);
        }

        public void Draw(SpriteBatch batch, Vector2 from, Vector2 to)
        {
            Vector2 line = to - from;
            float angle = (float)Math.Atan2(line.Y, line.X);
            // The origin is the texture's left edge at half its height, so the strip starts at
            // from and is centred across the segment. The x scale is length over texture width:
            // from (0,0) to (30,40) is 50 long, so a 10-wide texture gets scale 5. White keeps the
            // texture's own colour.
            batch.Draw(Texture, from, null, Color.White, angle, new Vector2(0, Texture.Height / 2f), new Vector2(line.Length() / Texture.Width, 1), SpriteEffects.None, 0);
        }
    }
}
