// Plain stand-in for Farseer Physics 2's demo debug renderer: the game sets these members, and
// nothing draws it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;

namespace FarseerGames.FarseerPhysicsDemos
{
    public class PhysicsSimulatorView
    {
        public bool EnablePerformancePanelView;
        public bool EnableVerticeView;
        public bool EnableEdgeView;
        public bool EnableGridView;
        public bool EnableCoordinateAxisView;
        public bool EnableAABBView;
        public Color VerticeColor;

        public PhysicsSimulatorView(PhysicsSimulator physicsSimulator)
        {
        }

        public void LoadContent(GraphicsDevice graphicsDevice, ContentManager content)
        {
        }
    }
}
