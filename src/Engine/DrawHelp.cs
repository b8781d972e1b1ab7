/*
 * Builds a texture for drawing lines. It is two pixels wide and lineThickness + 2 rows tall, with
 * one transparent row at the top and one at the bottom and the given color in between, filled once
 * with SetData and returned to the caller.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Unicorn.Engine
{
    class DrawHelp
    {
        public static Texture2D CreateLineTexture(GraphicsDevice graphicsDevice, int lineThickness, Color color)
        {
            Texture2D lineTexture = new Texture2D(graphicsDevice, 2, lineThickness + 2, false, SurfaceFormat.Color);

            // Each row holds two pixels. A thickness of 4 gives 6 rows and 12 entries, and the
            // color lands on entries 2 to 9.
            int pixelCount = 2 * (lineThickness + 2);

            Color[] data = new Color[pixelCount];

            // Build the line texture.
            // It will look like this:
            // TransparentWhite
            // TransparentWhite
            // StrokeColor
            // StrokeColor
            // StrokeColor
            // StrokeColor
            // TransparentWhite
            // TransparentWhite

            data[0] = Color.Transparent;
            data[1] = Color.Transparent;

            for (int i = 2; i < pixelCount; i++)
            {
                data[i] = color;
            }

            // With thickness 0 these two writes overwrite the only colored row, so the texture
            // comes out fully transparent.
            data[pixelCount - 2] = Color.Transparent;
            data[pixelCount - 1] = Color.Transparent;

            lineTexture.SetData<Color>(data);

            return lineTexture;
        }


    }
}
