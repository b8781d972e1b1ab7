// Stand-in for Farseer Physics 2's joint factory (see PhysicsSimulator.cs).
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class JointFactory
    {
        public static readonly JointFactory Instance = new JointFactory();

        public PinJoint CreatePinJoint(PhysicsSimulator physicsSimulator, Body body1, Vector2 anchor1, Body body2, Vector2 anchor2)
        {
            PinJoint joint = new PinJoint(body1, anchor1, body2, anchor2);
            physicsSimulator.Add(joint);
            return joint;
        }
    }
}
