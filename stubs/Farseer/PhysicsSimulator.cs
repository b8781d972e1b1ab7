// Stand-in for Farseer Physics 2's PhysicsSimulator: a small 2D engine written from this game's
// calls. Bodies move without rotation; geoms are polygons that touch where a vertex of one lies
// inside the other; pin joints are soft distance constraints solved on velocities.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        /// <summary>
        /// Farseer lets the solver's iteration count be set through a property; in this stub it is
        /// fixed.
        /// </summary>
        const int Iterations = 20;
        const float Slop = 0.5f;

        /// <summary>
        /// Farseer exposes gravity as a settable property; here only the constructor sets it.
        /// </summary>
        Vector2 gravity;
        internal List<Body> Bodies = new List<Body>();
        internal List<Geom> Geoms = new List<Geom>();
        internal List<PinJoint> Joints = new List<PinJoint>();

        public PhysicsSimulator(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        public void Add(Body body)
        {
            if (!Bodies.Contains(body))
                Bodies.Add(body);
        }

        internal void Add(Geom geom)
        {
            Geoms.Add(geom);
        }

        internal void Add(PinJoint joint)
        {
            Joints.Add(joint);
        }

        public void Update(float dt)
        {
            if (dt <= 0)
                return;
            Bodies.RemoveAll(b => b.IsDisposed);
            Geoms.RemoveAll(g => g.IsDisposed || g.Body.IsDisposed);
            Joints.RemoveAll(j => j.IsDisposed);

            foreach (Body b in Bodies)
            {
                if (b.Moves)
                {
                    if (!b.IgnoreGravity)
                        b.LinearVelocity += gravity * dt;
                    b.LinearVelocity += b.Force / b.Mass * dt;
                }
                b.Force = Vector2.Zero;
            }
            for (int i = 0; i < Iterations; i++)
                foreach (PinJoint j in Joints)
                    j.Solve(dt);
            foreach (Body b in Bodies)
                if (b.Moves)
                    b.Position += b.LinearVelocity * dt;

            Collide();

            foreach (PinJoint j in Joints)
                if (j.Active && System.Math.Abs(j.Error) > j.Breakpoint)
                    j.Dispose();
        }

        static bool CanCollide(Geom a, Geom b)
        {
            if (a.IsDisposed || b.IsDisposed || !a.CollisionEnabled || !b.CollisionEnabled || a.Body == b.Body)
                return false;
            if (a.Body.IsDisposed || b.Body.IsDisposed || !a.Body.Enabled || !b.Body.Enabled)
                return false;
            if (a.Body.IsStatic && b.Body.IsStatic)
                return false;
            return a.CollisionGroup == 0 || a.CollisionGroup != b.CollisionGroup;
        }

        void Collide()
        {
            // Handlers may create and dispose bodies, so the pairs are taken from a copy.
            Geom[] geoms = Geoms.ToArray();
            for (int i = 0; i < geoms.Length; i++)
            {
                for (int j = i + 1; j < geoms.Length; j++)
                {
                    Geom a = geoms[i], b = geoms[j];
                    if (!CanCollide(a, b) || !a.Overlaps(b))
                        continue;
                    ContactList contacts = new ContactList();
                    a.FindContacts(b, 1, contacts);
                    b.FindContacts(a, -1, contacts);
                    if (contacts.Count == 0)
                        continue;

                    bool solid = true;
                    if (a.Collision != null)
                        solid &= a.Collision(a, b, contacts);
                    if (b.Collision != null)
                        solid &= b.Collision(b, a, contacts);
                    if (solid && CanCollide(a, b))
                        Resolve(a, b, contacts);
                }
            }
        }

        /// <summary>
        /// Pushes the two bodies apart along the contacts' mean normal, in proportion to their
        /// inverse masses, and removes their approach speed, bounced by the mean restitution.
        /// </summary>
        static void Resolve(Geom a, Geom b, ContactList contacts)
        {
            float ima = a.Body.InverseMass, imb = b.Body.InverseMass;
            if (ima + imb == 0)
                return;
            Vector2 n = Vector2.Zero;
            foreach (Contact c in contacts)
                n += c.Normal * c.Depth;
            if (n.LengthSquared() < 1e-10f)
                n = contacts[0].Normal;
            n.Normalize();
            float depth = 0;
            foreach (Contact c in contacts)
                depth = System.Math.Max(depth, c.Depth * Vector2.Dot(c.Normal, n));

            Vector2 push = n * System.Math.Max(depth - Slop, 0) / (ima + imb);
            a.Body.Position += push * ima;
            b.Body.Position -= push * imb;

            float approach = Vector2.Dot(a.Body.LinearVelocity - b.Body.LinearVelocity, n);
            if (approach < 0)
            {
                float e = (a.RestitutionCoefficient + b.RestitutionCoefficient) / 2;
                float impulse = -(1 + e) * approach / (ima + imb);
                a.Body.LinearVelocity += n * impulse * ima;
                b.Body.LinearVelocity -= n * impulse * imb;
            }
        }
    }
}
