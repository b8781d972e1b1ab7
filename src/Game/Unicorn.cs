/*
 * A projectile is spawned at a position with a direction and flies straight, ignoring gravity. Its
 * speed cycles through three states, and it stops when it hits anything other than the rope hook
 * or the excluded groups. Body, Geom and Spawned are static, so all instances share one live
 * projectile that other code can read. Spawn builds the physics body and starts a poof animation
 * at the spawn point. Update runs the speed state machine and sets the velocity, and Destroy
 * disposes the body and resets the flags.
 */
using System;
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework.Content;

namespace Unicorn.Game
{
    class Unicorn
    {

        UnicornAnimationRenderer Animator;
        UnicornAnimationRenderer Poof;
        Texture2D Sprite;
        PhysicsSimulator Sim;

        public static Body Body;
        public static Geom Geom;

        Vector2 Direction;
        public static bool Spawned = false;
        /// <summary>
        /// 0 is slow (100), 1 is fast (200), 2 is stopped; ChangeSpeed cycles it and a collision
        /// forces 2.
        /// </summary>
        int State = 0;
        int Speed;
        bool Collided = false;
        /// <summary>
        /// Counts updates since spawning, capped at 100; a collision before 50 destroys the
        /// projectile instead of just stopping it.
        /// </summary>
        int Timer = 0;
        float Rotation = 0;

        Vector2 PoofPos;
        
        public Unicorn(PhysicsSimulator sim, ContentManager content)
        {
            Sprite = content.Load<Texture2D>("player\\tunicorn");
            Animator = new UnicornAnimationRenderer();
            Poof = new UnicornAnimationRenderer();
            // Marked done so no poof is drawn until the first Spawn.
            Poof.Done = true;
            Sim = sim;
        }

        public void Spawn(Vector2 Position, Vector2 direction)
        {
            Body = BodyFactory.Instance.CreateRectangleBody(Sim, 180, 120, 2f);
            Geom = GeomFactory.Instance.CreateRectangleGeom(Sim, Body, 110, 80);
            Direction = direction;
            // A shared nonzero collision group makes the simulator skip contacts with other geoms
            // in group 3.
            Geom.CollisionGroup = 3;
            Body.Position = Position;
            Body.IgnoreGravity = true;
            Spawned = true;
            State = 0;

            Geom.Collision = new Geom.CollisionEventHandler(onCollide);

            // The angle uses only the slope, e.g. (1,1) and (-1,-1) both give about 0.785;
            // left-facing animation states supply the flip.
            Rotation = (float)Math.Atan(direction.Y/direction.X);

            // The poof plays animation state 6 once at the spawn point, independent of the main
            // animator.
            Poof.State = 6;
            Poof.Done = false;
            Poof.Frame = 0;
            PoofPos = Position;
        }

        public void Destroy()
        {
            // The guard lets Destroy run twice, e.g. from onCollide and then the out-of-map check,
            // or before any Spawn.
            if (Body != null && !Body.IsDisposed)
            {
                Body.Dispose();
                Geom.Dispose();
            }
            Spawned = false;
            Collided = false;
            Timer = 0;
        }

        public void Draw(SpriteBatch batch)
        {
            if (Spawned)
            {
                Animator.Draw(batch, Geom.Position, Rotation);
            }

            if (!Poof.Done)
            {
                Poof.Draw(batch, PoofPos, Rotation);
            }
        }



        public void Update()
        {
            Animator.Update();

            if (!Poof.Done)
            {
                Poof.Update();
            }

            if (Timer < 100 && Spawned)
            {
                Timer++;
            }

            //collide
            if (Collided)
            {
                // While Collided holds, State is forced back to 2 every update, overriding
                // ChangeSpeed until Destroy clears the flag.
                State = 2;
            }

            switch (State)
            {
                case 0:
                    Speed = 100;
                    Animator.State = 1;
                    // Negative X picks the left-facing animation, three states above the
                    // right-facing one (1→4, 2→5, 0→3).
                    if (Direction.X < 0)
                    {
                        Animator.State = 4;
                    }
                    break;
                case 1:
                    Speed = 200;
                    Animator.State = 2;
                    if (Direction.X < 0)
                    {
                        Animator.State = 5;
                    }
                    break;
                case 2:
                    Animator.State = 0;
                    if (Direction.X < 0)
                    {
                        Animator.State = 3;
                    }
                    Speed = 0;
                    break;
            }

            if (Spawned)
            {
                Body.LinearVelocity = Direction * Speed;
                // Rotation is zeroed each update so contacts cannot spin the body; drawing uses
                // the Rotation field instead.
                Body.Rotation = 0;

                // Leaving the map rectangle, e.g. X beyond Data.Width times TileW, removes the
                // projectile.
                if (Body.Position.X < 0 || Body.Position.Y < 0 ||
                    Body.Position.X > Map.Data.Width * Map.TileW || Body.Position.Y > Map.Data.Height * Map.TileH)
                {
                    Destroy();
                }
            }
        }

        public void ChangeSpeed()
        {    
            // Cycles 0, 1, 2, then back to 0; reaching 2 here also stops it.
            State++;

            if (State > 2)
            {
                State = 0;
            }          
        }

        /// <summary>
        /// Returning false cancels the contact, so geoms in the Cat3 or Cat1 groups pass through.
        /// Any other contact except the hook stops the spawned projectile, or destroys it within 50
        /// updates of spawning.
        /// </summary>
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            if (g1.CollisionGroup == (int)CollisionCategories.Cat3 || 
                g2.CollisionGroup == (int)CollisionCategories.Cat3)
            {
                return false;
            }

            if (g1.CollisionGroup == (int)CollisionCategories.Cat1 || 
                g2.CollisionGroup == (int)CollisionCategories.Cat1)
            {
                return false;
            }

            if (g1 != Rope.HookGeom && g2 != Rope.HookGeom
                                    && Spawned)
            {
                State = 2;
                Collided = true;
                if (Timer < 50)
                {
                    Destroy();
                }
            }

            return true;
        }
    }
}
