/*
 * Holds a rectangle as float position and size in public fields, with no checks or helpers.
 */
namespace Unicorn.Engine
{
    public class RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
