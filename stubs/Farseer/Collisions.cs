// Stand-in for Farseer Physics 2's geometry and contacts (see PhysicsSimulator.cs).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// Farseer's CollisionCategories runs from Cat1 to Cat31 with None and All. This stub has only
    /// two of them, and its Geom has no category fields, so categories never filter collisions
    /// here.
    /// </summary>
    public enum CollisionCategories
    {
        Cat1 = 1,
        Cat3 = 4
    }

    /// <summary>
    /// Farseer's contact also exposes its normal and separation publicly; here only Position can be
    /// read from outside this assembly.
    /// </summary>
    public class Contact
    {
        public Vector2 Position;
        /// <summary>
        /// The way the first geom of the pair must move to leave the second, and how far.
        /// </summary>
        internal Vector2 Normal;
        internal float Depth;
    }

    public class ContactList : List<Contact>
    {
    }

    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        internal Vertices(IEnumerable<Vector2> points)
            : base(points)
        {
        }

        internal float GetSignedArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                area += a.X * b.Y - b.X * a.Y;
            }
            return area / 2;
        }

        /// <summary>
        /// The centre of the polygon's area.
        /// </summary>
        public Vector2 GetCentroid()
        {
            float area = GetSignedArea();
            Vector2 sum = Vector2.Zero;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                sum += (a + b) * (a.X * b.Y - b.X * a.Y);
            }
            return sum / (6 * area);
        }

        /// <summary>
        /// Adds points along the edges so that none is longer than maxEdgeLength.
        /// </summary>
        public void SubDivideEdges(float maxEdgeLength)
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                int pieces = (int)Math.Ceiling(Vector2.Distance(a, b) / maxEdgeLength);
                for (int k = 0; k < Math.Max(pieces, 1); k++)
                    points.Add(Vector2.Lerp(a, b, (float)k / Math.Max(pieces, 1)));
            }
            Clear();
            AddRange(points);
        }
    }

    public class Geom
    {
        public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

        /// <summary>
        /// Called with this geom first when it touches another; returning false lets the two pass.
        /// </summary>
        public CollisionEventHandler Collision;
        public int CollisionGroup;
        public bool CollisionEnabled = true;
        public float RestitutionCoefficient;
        Body body;
        Vector2 offset;
        Vertices vertices;
        float sign;
        Vector2 min, max;

        public bool IsDisposed { get; private set; }

        internal Geom(Body body, Vertices vertices, Vector2 offset)
        {
            this.body = body;
            this.offset = offset;
            this.vertices = vertices;
            sign = Math.Sign(vertices.GetSignedArea());
            min = max = vertices[0];
            foreach (Vector2 v in vertices)
            {
                min = Vector2.Min(min, v);
                max = Vector2.Max(max, v);
            }
        }

        internal Vertices LocalVertices
        {
            get { return vertices; }
        }

        internal Vector2 Offset
        {
            get { return offset; }
        }

        public Body Body
        {
            get { return body; }
        }

        public Vector2 Position
        {
            get { return body.Position + offset; }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        internal bool Overlaps(Geom other)
        {
            Vector2 p = Position, q = other.Position;
            return p.X + min.X <= q.X + other.max.X && q.X + other.min.X <= p.X + max.X &&
                   p.Y + min.Y <= q.Y + other.max.Y && q.Y + other.min.Y <= p.Y + max.Y;
        }

        /// <summary>
        /// Adds a contact for each of this geom's vertices that lies inside the other; its normal,
        /// times direction, is the outward normal of the other's nearest edge.
        /// </summary>
        internal void FindContacts(Geom other, int direction, ContactList contacts)
        {
            Vector2 p = Position;
            foreach (Vector2 v in vertices)
            {
                Vector2 point = p + v;
                Vector2 normal;
                float depth;
                if (other.Inside(point - other.Position, out normal, out depth))
                    contacts.Add(new Contact { Position = point, Normal = normal * direction, Depth = depth });
            }
        }

        bool Inside(Vector2 point, out Vector2 normal, out float depth)
        {
            normal = Vector2.Zero;
            depth = float.MaxValue;
            bool inside = false;
            for (int i = 0; i < vertices.Count; i++)
            {
                Vector2 a = vertices[i], b = vertices[(i + 1) % vertices.Count];
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < a.X + (point.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                    inside = !inside;

                Vector2 edge = b - a;
                float t = MathHelper.Clamp(Vector2.Dot(point - a, edge) / edge.LengthSquared(), 0, 1);
                float distance = Vector2.Distance(point, a + edge * t);
                if (distance < depth)
                {
                    depth = distance;
                    normal = Vector2.Normalize(new Vector2(edge.Y, -edge.X) * sign);
                }
            }
            return inside;
        }
    }

    public class GeomFactory
    {
        public static readonly GeomFactory Instance = new GeomFactory();

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height, Vector2.Zero, 0, 0);
        }

        /// <summary>
        /// This stub ignores rotationOffset and collisionGridCellSize, whereas Farseer turns the
        /// geom by the first and sizes its narrow-phase collision grid by the second.
        /// </summary>
        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, Vector2 offset, float rotationOffset, float collisionGridCellSize)
        {
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(-width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, height / 2));
            vertices.Add(new Vector2(-width / 2, height / 2));
            return CreateGeom(physicsSimulator, new Geom(body, vertices, offset));
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
        {
            Vertices vertices = new Vertices();
            for (int i = 0; i < numberOfEdges; i++)
            {
                double angle = 2 * Math.PI * i / numberOfEdges;
                vertices.Add(new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * radius);
            }
            return CreateGeom(physicsSimulator, new Geom(body, vertices, Vector2.Zero));
        }

        /// <summary>
        /// The polygon is centred on its centroid, where the caller puts the body.
        /// </summary>
        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, float collisionGridCellSize)
        {
            Vector2 centroid = vertices.GetCentroid();
            Vertices local = new Vertices();
            foreach (Vector2 v in vertices)
                local.Add(v - centroid);
            return CreateGeom(physicsSimulator, new Geom(body, local, Vector2.Zero));
        }

        public Geom CreateGeom(PhysicsSimulator physicsSimulator, Body body, Geom geometry)
        {
            return CreateGeom(physicsSimulator, new Geom(body, new Vertices(geometry.LocalVertices), geometry.Offset));
        }

        Geom CreateGeom(PhysicsSimulator physicsSimulator, Geom geom)
        {
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
