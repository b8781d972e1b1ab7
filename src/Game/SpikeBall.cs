/*
 * A static spiked ball placed from tile 26 that cuts the rope and hurts the Girl. Create loads the
 * shared image, builds a 25 by 25 body lowered 15 units and hooks onCollide. Draw centers the
 * image on the geom's position. onCollide returns true, so contacts are kept and the ball blocks
 * what it hits.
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

namespace Unicorn.Game
{
    class SpikeBall : MapEntity
    {
        /// <summary>
        /// Shared by every SpikeBall and loaded by the first Create that finds it null.
        /// </summary>
        public static Texture2D Image;

        Body Body = null;
        Geom Geom = null;

        public Body GetBody
        {
            get
            {
                return Body;
            }
        }

        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            if (Image == null)
            {
                Image = SceneManager.Content.Load<Texture2D>("levels\\spike_ball");
            }
            switch (Tile)
            {

                case 26:
                    Body = BodyFactory.Instance.CreateRectangleBody(sim, 25, 25, 2);
                    Geom = GeomFactory.Instance.CreateRectangleGeom(sim, Body, 25, 25);
                    Position.Y += 15;
                    break;


            }
            Geom.CollisionGroup = (int)EntityCollisionGroup.SpikeBall;
            Body.Position = Position;
            Body.IsStatic = true;
            Geom.Collision = onCollide;
            return Tile;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // The origin is half the image size, so the picture is centered on the physics shape.
            spriteBatch.Draw(Image, Geom.Position, null, Color.White, 0, new Vector2(Image.Width / 2, Image.Height / 2), 1, SpriteEffects.None, 0);

        }
        public void Update()
        {


        }
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {

            Geom touch = null;
            // Any contact with a geom in the Rope group ends the rope through Girl.Rope.End(1).
            if (g1.CollisionGroup == (int)EntityCollisionGroup.Rope || g2.CollisionGroup == (int)EntityCollisionGroup.Rope)
            {
                Girl.Rope.End(1);

            }
            if (g1.CollisionGroup == (int)EntityCollisionGroup.Unicorn)
            {
                touch = g1;
            }
            if (g2.CollisionGroup == (int)EntityCollisionGroup.Unicorn)
            {
                touch = g2;
            }
            if (touch != null)
            {
                // While the rope is attached, touching one of its segments disposes that segment's
                // joint if it is not already gone, marks the rope cut and restarts its cut timer.
                if (Rope.State == (int)Rope.RopeState.Attached)
                {
                    for (int i = 0; i < Rope.RopeGeom.Length; i++)
                    {
                        if (touch == Rope.RopeGeom[i] && Rope.RopeJoint[i] != null && !Rope.RopeJoint[i].IsDisposed)
                        {
                            Rope.RopeJoint[i].Dispose();
                            Rope.Cut = true;
                            Rope.CutTimer = 0;
                        }

                    }
                }
                if (touch == Girl.Geom)
                {
                    // The girl bounces straight back as her velocity is reversed, then she takes
                    // damage.
                    Girl.Body.LinearVelocity = -Girl.Body.LinearVelocity;
                    Girl.Damage();

                }
            }
            return true;
        }

        public void Dispose()
        {
            Body.Dispose();
        }


    }
}
