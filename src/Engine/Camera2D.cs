using Microsoft.Xna.Framework;

namespace Unicorn.Engine
{
    /// <summary>
    /// Camera over the world: Position is the world point at the centre of the 1280 by 720
    /// screen. It starts on the map's top-left screen, where the player's scrolling clamps it.
    /// </summary>
    class Camera2D
    {
        public Vector2 Position = new Vector2(Resolution.Width / 2, Resolution.Height / 2);

        /// <summary>
        /// The part of the world the screen shows.
        /// </summary>
        public RectangleF VisibleArea
        {
            get { return new RectangleF(Position.X - Resolution.Width / 2, Position.Y - Resolution.Height / 2, Resolution.Width, Resolution.Height); }
        }

        /// <summary>
        /// World to screen: screen = world - Position + (640, 360).
        /// </summary>
        public Matrix ViewTransformationMatrix()
        {
            return Matrix.CreateTranslation(Resolution.Width / 2 - Position.X, Resolution.Height / 2 - Position.Y, 0);
        }
    }
}
