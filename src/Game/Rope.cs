/*
 * Grappling hook and rope built from Farseer bodies and pin joints. Launch creates a hook that
 * Update moves along Direction each frame (State 1) until it times out or hits something. On a
 * hit, onHookCollide swaps in a static hook, sets State 2 and calls GenerateRope, which pins
 * Length segment bodies in a chain from hook to Girl.Body. Shrink, Extend and FullExtend shorten
 * or lengthen the chain by moving joints onto segment 0 and disabling or enabling segments. End
 * disposes the bodies and returns State to 0.
 */
using System;
using Unicorn.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
namespace Unicorn.Game
{
    class Rope
    {


       private Texture2D Hook;
       private Texture2D RopeTexture;
       private PhysicsSimulator Sim;
       private Body PlayerBody;

       /// <summary>
       /// Hook, segments, State and the cut flags are static, so all Rope instances and other
       /// classes share one hook and one chain.
       /// </summary>
       public static Body HookBody;
       public static Geom HookGeom;
       private PinJoint HookJoint;
       private PinJoint PlayerJoint;
       
       public static Body[] RopeBody;
       public static Geom[] RopeGeom;
       public static PinJoint[] RopeJoint;

       private Geom HookedGeom;
       private Vector2 HookedPosition;

       /// <summary>
       /// Only 0 and 2 are named; the code also uses State 1 for a hook in flight and compares
       /// State as a raw int.
       /// </summary>
       public enum RopeState { NotSpawned = 0, Attached = 2 }

       public static int State = 0;
       /// <summary>
       /// Counted in updates: at Speed 5 the hook moves at most 75 * 5 = 375 times the length of
       /// Direction; with the power-up, 20 * 20 = 400.
       /// </summary>
       private int Range = 75;
       private int Speed = 5;
       private int Delay = 0;
       private Vector2 Direction = Vector2.Zero;

       //Rope variables
       private int Length = 12;
       private float Width = 5;
       private float Height = 5;
       private float Mass = 0.1f;
       public bool Retracted = false;
       private LineBrush Line;
       
       private float springConstant = 400;
       private float dampningConstant = 4;

       /// <summary>
       /// Index of the first chain segment still in use behind body 0, which acts as the head;
       /// bodies 1 to pos - 1 are disabled. After two Shrink calls pos is 3, bodies 1 and 2 are
       /// disabled and joint 2 links body 0 to body 3.
       /// </summary>
       private int pos = 1;
       private int LastPos = 1;

       //Power Up variables
       private int PowerRange = 20;
       private int PowerSpeed = 20; 
       public static bool Powerup = false;

       /// <summary>
       /// Set when a live joint, the head's or one past it, has broken. Update then releases the
       /// rope 100 updates later.
       /// </summary>
       public static bool Cut = false;
       public static int CutTimer = 0;
       /// <summary>
       /// Given to each chain joint; Shrink raises it to float.MaxValue on joints behind the head,
       /// and Extend and FullExtend restore it.
       /// </summary>
       private float BreakPoint = 35f;
        

       public Rope(ContentManager content, PhysicsSimulator sim, Body playerbody)
       {
           Hook = content.Load<Texture2D>("player\\hook");
           RopeTexture = content.Load<Texture2D>("player\\rope");
           Sim = sim;
           PlayerBody = playerbody;

           Line = new LineBrush(2, Color.SandyBrown);
           Line.Load(SceneManager.Device);
        

       }

       /// <summary>
       /// In flight, draws the hook and one straight line from the girl; attached, draws a line per
       /// joint whose bodies are both enabled, so retracted segments and disposed joints are
       /// skipped.
       /// </summary>
       public void Draw(SpriteBatch spriteBatch)
       {
           switch (State)
           {
               case 1: //Hook flying in the air
                   spriteBatch.Draw(Hook, HookGeom.Position, null, Color.White, Angle, new Vector2(Hook.Width / 2, Hook.Height / 2), 1f, SpriteEffects.None, 0f);
                   Line.Draw(spriteBatch, Girl.Geom.Position, HookGeom.Position);
                   break;
               case 2: //Attached
                   spriteBatch.Draw(Hook, HookGeom.Position, null, Color.White, Angle, new Vector2(Hook.Width / 2, Hook.Height / 2), 1f, SpriteEffects.None, 0f);

                   foreach (PinJoint i in RopeJoint)
                   {
                       if(i != null && !i.IsDisposed && i.Body1.Enabled && i.Body2.Enabled)
                       Line.Draw(spriteBatch, i.Body1.Position, i.Body2.Position);
                   }

                   if (HookJoint != null && !HookJoint.IsDisposed && HookJoint.Body1.Enabled && HookJoint.Body2.Enabled)
                   Line.Draw(spriteBatch,HookJoint.Body1.Position, HookJoint.Body2.Position);
                   if (PlayerJoint != null && !PlayerJoint.IsDisposed  && PlayerJoint.Body1.Enabled && PlayerJoint.Body2.Enabled)
                   Line.Draw(spriteBatch,PlayerJoint.Body1.Position, PlayerJoint.Body2.Position);

                   break;
               default:
                   break;
           }
       }

        /// <summary>
        /// Acts only while the hook is flying. It stores the struck geom and its position for
        /// UpdateAttached, replaces the hook with a static body and builds the rope.
        /// </summary>
        public bool onHookCollide(Geom g1, Geom g2, ContactList contactList)
        {
            Geom CollidedGeom = null;
            if (State == 1)
            {
                if (g1 != Girl.Geom && g2 != Girl.Geom)
                {
                    // When neither geom is the girl's both branches run, so CollidedGeom ends up
                    // as g2.
                    if (g1 != Girl.Geom)
                    {
                        CollidedGeom = g1;
                    }

                    if (g2 != Girl.Geom)
                    {
                        CollidedGeom = g2;
                    }

                    if (CollidedGeom != null)
                    {
                        HookedGeom = CollidedGeom;
                        HookedPosition = CollidedGeom.Position;
                    }
                    //Grappple block initiate
                    Vector2 pos = HookBody.Position;
                    // The flying hook body is disposed and a static 25 by 25 body takes its place
                    // at the same spot; the new geom gets no Collision handler, so this method no
                    // longer fires for it.
                    HookBody.Dispose();
                    HookBody = BodyFactory.Instance.CreateRectangleBody(Sim, 25, 25, 1f);
                    HookGeom = GeomFactory.Instance.CreateRectangleGeom(Sim, HookBody, 25, 25);
                    HookBody.Position = pos;
                    HookGeom.CollisionGroup = (int)CollisionGroup.GirlGroup;
                    HookBody.IsStatic = true;
                    //Beginrope
                    State = 2;
                    GenerateRope();
                    //Attach
                    HookJoint.Body1 = HookBody;

                }
            }
            // Returning false stops the hook from colliding with the girl; any other contact is
            // kept.
            if (g1 == Girl.Geom || g2 == Girl.Geom) //Don't Collide with girl
                return false;
            
            return true;
        }

        /// <summary>
        /// Acts only from State 0 with a non-zero direction. Angle is the negated direction angle,
        /// used to rotate the hook sprite.
        /// </summary>
        public void Launch(Vector2 Position, Vector2 direction)
        {
            if (State == 0 && direction != Vector2.Zero)
            {
                Direction = direction;
                Angle = (float)-Math.Atan2(Direction.Y, Direction.X);
                HookBody = BodyFactory.Instance.CreateRectangleBody(Sim, 25, 25, 1f);
                HookGeom = GeomFactory.Instance.CreateRectangleGeom(Sim, HookBody, 25, 25);
                HookBody.Position = Position;
                // Gravity and velocity are off because UpdateUnattached moves the hook by setting
                // its position.
                HookBody.IgnoreGravity = true;
                HookBody.LinearVelocity = Vector2.Zero;
                HookGeom.CollisionGroup = (int)CollisionGroup.Hook2Group;
                HookGeom.Collision += onHookCollide;
                State = 1;

            }
        }

        /// <summary>
        /// Segments are first laid along Direction behind the hook, body 0 at 20 units and body i
        /// at (i + 2) * 10, so neighbouring segments sit 10 units apart while the pin joints are
        /// created.
        /// </summary>
        public void GenerateRope()
        {
            RopeBody = new Body[Length];
            RopeGeom = new Geom[Length];
            RopeJoint = new PinJoint[Length];
	        Vector2 PlayerPosition;

	        // Create the first rope segment. We will then use that segment to create
	        // a string of segments all bound together.	
	
	        PlayerPosition = Girl.Body.Position;
	        RopeBody[0] = BodyFactory.Instance.CreateRectangleBody( Sim, Width, Height, Mass);
	        RopeBody[0].Position = HookBody.Position - Direction * 20;
            
	        // Create a string of segments.	
            for (int i = 1; i < Length; i++)
               { 
                    RopeBody[i] = BodyFactory.Instance.CreateBody(Sim, RopeBody[0]);
                    RopeBody[i].Position = HookBody.Position - (i + 2) * Direction * 10;
               }
            Girl.Body.Position = HookBody.Position - (Length - 1) * Direction * 10;


            RopeGeom = new Geom[Length];
            RopeGeom[0] = GeomFactory.Instance.CreateRectangleGeom(Sim, RopeBody[0], Width, Height);
            // Every segment shares GirlGroup, and Farseer skips contacts between geoms of the same
            // non-zero group.
            RopeGeom[0].CollisionGroup = (int)CollisionGroup.GirlGroup;
            RopeGeom[0].Collision += onCollide;


            for (int i = 1; i < Length; i++)
            {
                RopeGeom[i] = GeomFactory.Instance.CreateGeom(Sim,RopeBody[i], RopeGeom[0]);
                RopeGeom[i].CollisionGroup = (int)CollisionGroup.GirlGroup;
                RopeGeom[i].Collision += onCollide;

            }

            
	        // Create joints that bind the segments together.

            for (int i = 0; i < Length - 1; i++)
            {
                RopeJoint[i] = JointFactory.Instance.CreatePinJoint(Sim, RopeBody[i], Vector2.Zero, RopeBody[i + 1], Vector2.Zero);
                RopeJoint[i].Softness = RopeConsts.Softness;
                RopeJoint[i].BiasFactor = RopeConsts.Bias;
                // A joint that breaks is disposed, which Update reads through IsDisposed to set
                // Cut.
                RopeJoint[i].Breakpoint = BreakPoint;

            }

            //HookMan and person
            HookJoint = JointFactory.Instance.CreatePinJoint(Sim, HookBody, Vector2.Zero, RopeBody[0], Vector2.Zero);
            PlayerJoint = JointFactory.Instance.CreatePinJoint(Sim, RopeBody[Length-1], Vector2.Zero, Girl.Body, Vector2.Zero);

            HookJoint.Softness = RopeConsts.Softness;
            HookJoint.BiasFactor = RopeConsts.Bias;
            PlayerJoint.Softness = RopeConsts.Softness;
            PlayerJoint.BiasFactor = RopeConsts.Bias;
            
            // Once the joints exist, every segment and the girl are moved back to where she stood.
            for (int i = 0; i < Length; i++)
            {
                RopeBody[i].Position = PlayerPosition;
            }
            Girl.Body.Position = PlayerPosition;
             
            // Shrinks until pos equals LastPos; both start at 1 and End puts pos back to 1.
            while(pos != LastPos)
            {
                Shrink();
            }
  


        }

        public void Update()
        {
            switch (State)
            {
                case 1:
                    UpdateUnattached();
                    break;
                case 2:
                    UpdateAttached();
                    break;
                default:
                    break;
            }
            // Only the head's joint (pos - 1) and the joints past it count. Retracted joints are
            // skipped, so a break in them does not mark the rope as cut.
            if (State == 2 && RopeJoint != null)
            {
                for (int i = 0; i < RopeJoint.Length; i++)
                {
                    if (RopeJoint[i] != null)
                    {
                        if (i >= pos - 1)
                        {
                            if (RopeJoint[i].IsDisposed)
                            {

                                Cut = true;
                            }
                        }
                    }
                }
            }
            // Once cut, the rope is released 100 updates later if still attached, and the flag is
            // cleared at once if the rope has already ended.
            if (Cut)
            {
                CutTimer++;
                if (CutTimer >= 100 && State == 2)
                {
                    End(1);
                    CutTimer = 0;
                    Cut = false;
                }
                if(State == 0)
                {
                    CutTimer = 0;
                    Cut = false;
                }
            }



            
        }

        public void UpdateUnattached()
        {
            // Velocity is cleared each update so only the position step moves the hook: Speed per
            // update normally, PowerSpeed with the power-up.
            HookBody.LinearVelocity = Vector2.Zero;
            Delay++;

            if (!Powerup)
            {
                HookBody.Position += Direction * Speed;
                if (Delay >= Range)
                {
                    End(1);
                    Delay = 0;
                }
            }
            else
            {
                HookBody.Position += Direction * PowerSpeed;
                if (Delay >= PowerRange)
                {
                    End(1);
                    Delay = 0;
                }
            }
        }

        public void UpdateAttached()
        {
            
            // Moves the whole rope by the hooked geom's displacement, so the hook stays where it
            // caught the geom.
            if (HookedGeom.Position != HookedPosition)
            {
                Vector2 diff = new Vector2(HookedGeom.Position.X - HookedPosition.X,HookedGeom.Position.Y - HookedPosition.Y);
                HookBody.Position += diff;
                Girl.Body.Position += diff;
                for (int i = 0; i < Length; i++)
                {
                    RopeBody[i].Position += diff;
                }
                
                HookedPosition = HookedGeom.Position;


            }

            // A hook caught on the unicorn follows it exactly and lets go when the unicorn is no
            // longer spawned.
            if(HookedGeom == Unicorn.Geom)
            {
                HookBody.Position = HookedGeom.Position;
                if(!Unicorn.Spawned)
                {
                    End(1);
                }
            }
        }

        public void FullExtend()
        {
            if (RopeJoint != null)
            {
                // Re-enables every retracted segment, down to pos 1, and gives the joints made
                // unbreakable by Shrink their normal breakpoint again.
                while (pos > 1)
                {
                    RopeJoint[pos - 1].Body1 = RopeBody[pos - 1];
                    RopeJoint[pos - 2].Breakpoint = BreakPoint;
                    RopeBody[pos - 1].Position = RopeBody[pos].Position;
                    RopeBody[pos - 1].Enabled = true;
                    pos--;
                }
                Retracted = false;
            }
            
        }

        public void Extend()
        {
            if (RopeJoint != null && pos > 1)
            {
                // Reconnects the joint to the segment being restored, and gives the joint before
                // it, which Shrink made unbreakable and which now holds the head, a normal
                // breakpoint again.
                RopeJoint[pos - 1].Body1 = RopeBody[pos - 1];
                RopeJoint[pos - 2].Breakpoint = BreakPoint;
                RopeBody[pos - 1].Position = RopeBody[pos].Position;
                RopeBody[pos - 1].Enabled = true;
                pos--;
            }
        }

        public void Shrink()
        {
            if (RopeJoint != null)
            {
                // With Length 12 the chain has joints 0 to 10, so shrinking stops at pos 11, where
                // joint 10 links body 0 to body 11 beside the girl; further calls only set
                // Retracted.
                if (pos + 1 < RopeJoint.Length)
                {
                    RopeJoint[pos].Body1 = RopeBody[0];
                    RopeJoint[pos - 1].Breakpoint = float.MaxValue;
                    RopeBody[0].Position = RopeBody[pos].Position;
                    RopeBody[pos].Enabled = false;
                    pos++;
                    Retracted = false;
                }
                else
                Retracted = true;
            }
        }

        /// <summary>
        /// over == 1 forces the end from any state; otherwise it ends only an attached rope.
        /// Returns whether it ended, and resets pos, Delay and State.
        /// </summary>
        public bool End(int over)
        {
            if (State == 2 || over == 1)
            {
                pos = 1;
                if (RopeBody != null)
                {
                    for (int i = 0; i < Length; i++)
                    {
                        if (!RopeBody[i].IsDisposed)
                            RopeBody[i].Dispose();
                    }
                }

                HookBody.Dispose();

                if (HookJoint != null)
                {
                    HookJoint.Dispose();
                }
                if (PlayerJoint != null)
                {
                    PlayerJoint.Dispose();
                }

                Delay = 0;
                State = 0;
                return true;
            }
            return false;
        }

        public void Enable()
        {
            // Turns every segment back on, retracted ones included, without touching pos or the
            // joints as Extend does.
            foreach(Body body in RopeBody)
            {
                body.Enabled = true;
            }
        }

        public void Disable()
        {
            foreach (Body body in RopeBody)
            {
                body.Enabled = false;
            }
        }


        private float Angle;

        /// <summary>
        /// Returning true only when either geom is in the SpikeBall group keeps contact with spike
        /// balls alone.
        /// </summary>
        public bool onCollide(Geom g1, Geom g2,ContactList contactList)
        {
        
            if (g1.CollisionGroup == (int)EntityCollisionGroup.SpikeBall || g2.CollisionGroup == (int)EntityCollisionGroup.SpikeBall)
            {
                return true;
            }

            return false;
        }

        
        /// <summary>
        /// Ends a rope that is flying or attached; in State 0 it does nothing.
        /// </summary>
        public void Dispose()
        {
            if (State == 2 || State == 1)
                End(1);
        }


    }
}
