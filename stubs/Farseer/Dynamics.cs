// Stand-in for Farseer Physics 2's bodies and pin joints (see PhysicsSimulator.cs).
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        public Vector2 Position;
        public Vector2 LinearVelocity;
        /// <summary>
        /// Kept for the callers, which only ever set it back to 0; bodies do not rotate.
        /// </summary>
        public float Rotation;
        public bool IsStatic;
        public bool IgnoreGravity;
        public bool Enabled = true;
        internal float Mass;
        internal Vector2 Force;

        public bool IsDisposed { get; private set; }

        internal Body(float mass)
        {
            Mass = mass;
        }

        internal bool Moves
        {
            get { return Enabled && !IsStatic && !IsDisposed; }
        }

        internal float InverseMass
        {
            get { return Moves ? 1 / Mass : 0; }
        }

        public void ApplyForce(Vector2 force)
        {
            Force += force;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class BodyFactory
    {
        public static readonly BodyFactory Instance = new BodyFactory();

        /// <summary>
        /// This stub ignores width and height; Farseer uses them to set the body's moment of
        /// inertia.
        /// </summary>
        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            return CreateBody(physicsSimulator, mass);
        }

        /// <summary>
        /// radius is ignored here, whereas Farseer sets the body's moment of inertia from it.
        /// </summary>
        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            return CreateBody(physicsSimulator, mass);
        }

        public Body CreateBody(PhysicsSimulator physicsSimulator, Body body)
        {
            return CreateBody(physicsSimulator, body.Mass);
        }

        Body CreateBody(PhysicsSimulator physicsSimulator, float mass)
        {
            Body body = new Body(mass);
            physicsSimulator.Add(body);
            return body;
        }
    }

    /// <summary>
    /// Keeps the distance its two anchors had when it was made, as a soft constraint: each step
    /// corrects BiasFactor of the error, and Softness weakens the correction.
    /// </summary>
    public class PinJoint
    {
        public Body Body1;
        public Body Body2;
        public float Softness;
        public float BiasFactor;
        public float Breakpoint = float.MaxValue;
        Vector2 anchor1, anchor2;
        float targetDistance;

        public bool IsDisposed { get; private set; }

        internal PinJoint(Body body1, Vector2 anchor1, Body body2, Vector2 anchor2)
        {
            Body1 = body1;
            Body2 = body2;
            this.anchor1 = anchor1;
            this.anchor2 = anchor2;
            targetDistance = Vector2.Distance(body1.Position + anchor1, body2.Position + anchor2);
        }

        internal bool Active
        {
            get
            {
                return !IsDisposed && !Body1.IsDisposed && !Body2.IsDisposed && Body1.Enabled && Body2.Enabled;
            }
        }

        internal float Error
        {
            get { return Vector2.Distance(Body1.Position + anchor1, Body2.Position + anchor2) - targetDistance; }
        }

        internal void Solve(float dt)
        {
            float im1 = Body1.InverseMass, im2 = Body2.InverseMass;
            if (!Active || im1 + im2 == 0)
                return;
            Vector2 d = Body2.Position + anchor2 - Body1.Position - anchor1;
            float length = d.Length();
            if (length < 1e-4f)
                return;
            Vector2 n = d / length;
            float speed = Vector2.Dot(Body2.LinearVelocity - Body1.LinearVelocity, n);
            float impulse = -(speed + BiasFactor / dt * (length - targetDistance)) / (im1 + im2 + Softness);
            Body1.LinearVelocity -= n * impulse * im1;
            Body2.LinearVelocity += n * impulse * im2;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
