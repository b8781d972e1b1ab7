/*
 * Drives the player character, a Farseer circle body that reads the keyboard and the first gamepad
 * each frame and moves in one of three modes chosen by State: 0 runs UpdateFoot, 1 runs
 * UpdateSwing and 2 runs UpdateJump. Update moves the camera, clamps velocity, matches State to
 * the rope's state, reads aim and clears button latches, then runs the mode method and the
 * unicorn, rope, timer and death checks. onCollide is the geometry's collision handler; it sets
 * the contact flags Obstructed and Obstructed2, which the mode methods read and which clear
 * themselves a few frames later. Many fields are static and shared by every instance, and the
 * constructor overwrites them, so it must run before Update, Draw or the static Damage and Die.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using Unicorn.Engine;

namespace Unicorn.Game
{
    class Girl : Entity
    {
        /// <summary>
        /// Movement mode, read by the switch in Update: 0 on foot, 1 on the rope, 2 in the air. It
        /// is static, so every instance shares it.
        /// </summary>
        public static int State = 0;
        /// <summary>
        /// Short-lived contact flag. onCollide sets it and zeroes Delay, and Update clears it once
        /// Delay passes 3, so it stays true for about three frames after the last matching contact.
        /// </summary>
        public static bool Obstructed = false;
        /// <summary>
        /// Cooldown in Update calls between rope launches. Aiming needs RopeDelay &gt;= 120 and
        /// launching needs RopeDelay &gt; 120.
        /// </summary>
        int RopeRate = 120;
        int RopeDelay;
        public static Body Body;
        public static Geom Geom;
        Camera2D Camera;
        Vector2 Aim;
        PhysicsSimulator Sim;
        public static int Delay = 0;
        Texture2D Sprite;
        Texture2D Target;
        Texture2D Empty;
        Texture2D Heart;
        SpriteFont font;
        Texture2D[] Numbers = new Texture2D[10];
        public static Rope Rope;
        /// <summary>
        /// Horizontal speed limit applied in Update. The vertical limit is this value plus 200, so
        /// 800.
        /// </summary>
        float SpeedCap = 600;
        bool Shrink;
        bool Extend;
        int LengthDelay;

        bool LaunchPressed;

        public static bool Jumping;

        bool RopeAim;
        bool AimLock;
        bool UnicornPressed;
        bool UnicornSpeedPressed;

        /// <summary>
        /// Longer-lived contact flag. ObsDelay counts to 6 after the last contact and then clears
        /// it. UpdateFoot switches to the air mode when it is false.
        /// </summary>
        public static bool Obstructed2;
        public static bool Unicornable;
        public static GirlAnimationRenderer Animator = new GirlAnimationRenderer();
        public static bool Iced;
        /// <summary>
        /// Number of extra upward boosts left in the current jump. UpdateFoot sets it to 4 and
        /// UpdateJump spends it.
        /// </summary>
        int JumpPoints;
        int JDelay;

        int ObsDelay;

        /// <summary>
        /// Counts frames since a jump started. JumpInstant is cleared once this passes 10.
        /// </summary>
        int JumpInstantTime;
        public static int HP;
        public static int HP_Max;
        public static bool Invincible;
        public static int InvincibleTimer;
        public static float Time;
        public static bool APressed;
        bool JumpInstant;


        /// <summary>
        /// Horizontal speed on foot in pixels per second. It is written straight into the body's X
        /// velocity when not iced, and it tracks that velocity when iced.
        /// </summary>
        public static int AccelTime = 0;

        public static Unicorn Unicorn;

        /// <summary>
        /// Loads the sprites, the ten digit textures and the HUD hearts. It creates the unicorn,
        /// the body and the rope, and resets the shared static state. The player starts in State 2,
        /// the air mode, at Map.StartPoint with 3 of 3 hearts and Time set to Map.Timer.
        /// </summary>
        public Girl(PhysicsSimulator sim, Microsoft.Xna.Framework.Content.ContentManager content, Camera2D camera)
        {
            Sprite = content.Load<Texture2D>("player\\girl");
            Target = content.Load<Texture2D>("player\\target");
            Heart = content.Load<Texture2D>("UI\\interface_heart_full");
            Empty = content.Load<Texture2D>("UI\\interface_heart_empty");

            for (int i = 0; i < 10; i++)
            {
                Numbers[i] = content.Load<Texture2D>("UI\\Numbers\\" + i.ToString());
            }
            Unicorn = new Unicorn(sim,content);
            // Circle body of radius 16 and mass 1. The matching geometry below also has radius 16,
            // built from 16 edges.
            Body = BodyFactory.Instance.CreateCircleBody(sim, 16, 1);

            Body.Position = Map.StartPoint;

            Geom = GeomFactory.Instance.CreateCircleGeom(sim, Body, 16, 16);
            Geom.CollisionEnabled = true;
            Geom.CollisionGroup = (short)(CollisionGroup.GirlGroup);
            State = 2;
            Obstructed = false;
            Obstructed2 = false;
            HP = 3;
            HP_Max = 3;
            Time = Map.Timer;
            // Sends every collision of this geometry through onCollide, which both records ground
            // contact and decides whether the contact counts.
            Geom.Collision = new Geom.CollisionEventHandler(onCollide);

            font = content.Load<SpriteFont>("UI\\arial");

            // The rope is anchored to this body. Draw and onCollide use its HookBody and HookGeom.
            Rope = new Rope(content, sim, Body);
            Rope.Powerup = false;
            Unicornable = true;
            Iced = false;

            Camera = camera;

            Sim = sim;
        }
        /// <summary>
        /// Takes one heart unless the player is invincible. Going from 3 to 2 hearts starts 200
        /// Update calls of invincibility. Reaching 0 calls Die instead.
        /// </summary>
        public static void Damage()
        {
            if (!Invincible)
            {
                HP -= 1;
                if (HP <= 0) Die();
                else
                {
                    Invincible = true;
                    InvincibleTimer = 200;
                }
            }
        }
        /// <summary>
        /// Draws the player and the rope in world space with batch, then the HUD in screen space
        /// with batch2. The sprite is tinted red while invincible.
        /// </summary>
        public void Draw(SpriteBatch batch, SpriteBatch batch2)
        {
            Color color = Color.White;
            if(Invincible)color = Color.Red;

            // Animator states 6 and 7 draw 45 pixels above the geometry and all other states draw
            // 30 above. When swinging, the sprite is drawn at the geometry's position instead,
            // rotated by the rope angle.
            if (((Animator.State != 6) && (Animator.State != 7)) && (State != 1))
            
                Animator.Draw(batch, Geom.Position + new Vector2(0, -30), 0, color);
            if ((Animator.State == 6) || (Animator.State == 7))
            
                Animator.Draw(batch, Geom.Position + new Vector2(0, -45), 0, color);
            if (State == 1)
            {
                // Atan2 of (girl minus hook) gives the direction from the hook to the girl. For
                // example, hanging straight below the hook gives dy > 0 and dx = 0, so the angle
                // is π/2. The sprite is then drawn at that angle minus 0.4 radians.
                float Angle = (float)Math.Atan2(Body.Position.Y - Rope.HookBody.Position.Y, Body.Position.X - Rope.HookBody.Position.X);
                
                Animator.Draw(batch, Geom.Position, Angle - .4f, color);
            }

            Rope.Draw(batch);
            Unicorn.Draw(batch);

            //HUD
            Vector2 Position = new Vector2(600, 20);
            // The countdown is shown as one, two or three digit textures at (600, 20), using the
            // floor of Time. Nothing is drawn once Time is negative.
            if (Time >= 0)
            {
                int t = (int)Math.Floor(Time);
                if (Time < 10)
                {
                    batch2.Draw(Numbers[t], Position, Color.White);
                }
                if (Time < 100 && Time >= 10)
                {
                    // For Time = 47.2, x = 4 and y = 7. The second digit is shifted right by the
                    // width of the first digit's texture.
                    int x = (int)(Math.Floor(Time / (10d)));
                    int y = (int)Time % 10;
                    batch2.Draw(Numbers[x], Position, Color.White);
                    batch2.Draw(Numbers[y], Position + Vector2.UnitX * Numbers[x].Width, Color.White);
                }
                if (Time >= 100)
                {
                    // For Time = 123.7, x = 1 and z = 23, then x becomes 2 and y = 3. The second
                    // and third digits are offset by one and two widths of the tens digit's
                    // texture.
                    int x = (int)(Math.Floor(Time / (100d)));
                    int z = (int)(Math.Floor(Time)) % 100;
                    batch2.Draw(Numbers[x], Position, Color.White);
                    x = (int)Math.Floor(z / 10d);
                    int y = z % 10;
                    batch2.Draw(Numbers[x], Position + Vector2.UnitX * Numbers[x].Width, Color.White);
                    batch2.Draw(Numbers[y], Position + Vector2.UnitX * Numbers[x].Width * 2, Color.White);
                
                }
    
            }
            // Draws HP full hearts, then empty hearts up to HP_Max, all stepped by Heart.Width
            // from (220, 20). For HP = 2 and HP_Max = 3, the empty heart lands at 220 + 2 ×
            // Heart.Width.
            for (int i = 0; i < HP; i++)
            {
                batch2.Draw(Heart, new Vector2(220, 20) + (Vector2.UnitX * i * Heart.Width), Color.White);
            }
            for (int i = HP; i < HP_Max; i++)
            {
                batch2.Draw(Empty, new Vector2(220, 20) + (Vector2.UnitX * i * Heart.Width), Color.White);
            }
        }
        /// <summary>
        /// Starts the death transition once. Transition.Death guards it, so the per-frame calls
        /// from Update while the timer is negative or the player is below the map do nothing more.
        /// InvincibleTimer is set to 0, so the next Update turns invincibility off again.
        /// </summary>
        public static void Die()
        {
            if (!SceneManager.Transition.Death)
            {
                SceneManager.Transition.Begin();
                SceneManager.Transition.Death = true;
                SceneManager.Transition.GameMenu = true;
                Invincible = true;
                InvincibleTimer = 0;
            }
        }
        public void Update(GameTime gameTime)
        {
            Animator.Update();
            if ((Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.F10)))
                Editor.Active = true;
            // Only the Milliseconds component of the elapsed time is used, converted to seconds
            // and subtracted from the countdown.
            Time -= gameTime.ElapsedGameTime.Milliseconds * 0.001f;

            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Home) || GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed)
            {
                if (!SceneManager.Transition.GameMenu)
                    SceneManager.GameMenuOn = true;
            }
            // The counter i never changes, so each loop steps the camera one unit at a time until
            // it reaches the girl's X or Y within one unit in this same frame. Leftward moves stop
            // at X 620 and upward moves stop at Y 360.
            for (int i = 3; Camera.Position.X > Geom.Position.X && Camera.Position.X - 620 > 0 && i > 0; )
                Camera.Position += new Vector2(-1, 0);
            for (int i = 3; Camera.Position.X < Geom.Position.X && i > 0; )
                Camera.Position += new Vector2(1, 0);
            for (int i = 3; Camera.Position.Y > Geom.Position.Y && (Camera.Position.Y - 360 > 0) && i > 0; )
                Camera.Position += new Vector2(0, -1);
            for (int i = 3; Camera.Position.Y < Geom.Position.Y && i > 0; )
                Camera.Position += new Vector2(0, 1);
            // The velocity clamp runs before the mode update, so the mode's own forces and caps
            // apply on top of these ±600 horizontal and ±800 vertical limits.
            if (Body.LinearVelocity.X > SpeedCap) Body.LinearVelocity = new Vector2(SpeedCap, Body.LinearVelocity.Y);
            if (Body.LinearVelocity.X < -SpeedCap) Body.LinearVelocity = new Vector2(-SpeedCap, Body.LinearVelocity.Y);
            if (Body.LinearVelocity.Y > SpeedCap + 200) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, SpeedCap + 200);
            if (Body.LinearVelocity.Y < -(SpeedCap + 200)) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, -(SpeedCap + 200));





            // Keeps State in line with the rope. A rope that is gone while swinging drops to the
            // air mode, and a rope that has attached while not swinging switches to swinging.
            if (Rope.State == (int)Rope.RopeState.NotSpawned && State == 1) State2();
            if (Rope.State == (int)Rope.RopeState.Attached && State != 1) State1();

            bool RStickAim = false;
            // Aiming is only read once the rope cooldown has run out and the launch button has
            // been released. The left stick wins. Its Y is negated because the stick's up is
            // positive while screen Y grows downward.
            if (RopeDelay >= RopeRate && !LaunchPressed)
            {
                Vector2 f = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left;
                Aim = new Vector2(f.X, -f.Y);
                if (Aim != Vector2.Zero)
                {
                    RopeAim = true;
                    RStickAim = true;
                }
            }
            // With the stick at rest, arrow keys and D-pad add unit steps, so a diagonal gives
            // (±1, ±1), which is not normalized. RopeAim stays true after a release until a launch
            // clears it.
            if (RopeDelay >= RopeRate && !LaunchPressed && !RStickAim)
            {
                Aim = Vector2.Zero;
                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Up) || GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
                    Aim += new Vector2(0, -1);
                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Down) || GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
                    Aim += new Vector2(0, 1);
                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
                    Aim += new Vector2(-1, 0);
                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
                    Aim += new Vector2(1, 0);
                if (Aim != Vector2.Zero)
                {

                    RopeAim = true;

                }
            }
            // Each press latch is cleared only when both its pad button and its key are up. This
            // gives one action per press, even when the key and the button are held together.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released && Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.A)) APressed = false;
            if (GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Released && Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.S)) LaunchPressed = false;
            if (GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Released && Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.Q)) UnicornPressed = false;
            if (GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Released && Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.Enter)) UnicornSpeedPressed = false;


            // Restitution is 2 only while swinging, so collisions then bounce the body off harder
            // than they hit. The other modes use 0.
            switch (State)
            {
                case 0:
                    Geom.RestitutionCoefficient = 0;
                    UpdateFoot();
                    break;
                case 1:
                    Geom.RestitutionCoefficient = 2;
                    UpdateSwing();
                    break;
                case 2:
                    Geom.RestitutionCoefficient = 0;
                    UpdateJump();
                    break;
            }


            // A single press either removes a spawned unicorn or spawns one. Spawning needs a
            // nonzero Aim and Unicornable. For Aim (1, 0), it appears 100 pixels right of and 50
            // pixels above the player.
            if (GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Pressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Q))
            {

                if (!UnicornPressed)
                {
                    if (Unicorn.Spawned)
                    {
                        Unicorn.Destroy();
                        UnicornPressed = true;
                    }
                    else if (Aim != Vector2.Zero && Unicornable)
                    {
                        Unicorn.Spawn(Geom.Position + Aim * 100 + new Vector2(0, -50), Aim);
                        UnicornPressed = true;
                    }
                }
            }
            if ((GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Pressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Enter)))
                if (!UnicornSpeedPressed)
                {
                    Unicorn.ChangeSpeed();
                    UnicornSpeedPressed = true;
                }

            Rope.Update();
            Unicorn.Update();

            // Delay is zeroed by onCollide and by a jump. Obstructed survives three more Update
            // calls before being cleared here.
            Delay++;
            if (Delay > 3) Obstructed = false;

            // RopeDelay stops at 121, the first value that passes the launch check RopeDelay >
            // RopeRate.
            if (RopeDelay <= RopeRate) RopeDelay++;

            if (Invincible)
            {
                InvincibleTimer--;
                if (InvincibleTimer <= 0)
                    Invincible = false;

            }

            if (Time < 0)
            {
                Die();
            }

            // Falling below the bottom of the map, measured as rows times tile height in pixels,
            // kills the player.
            if (Body.Position.Y > Map.Data.Height * Map.TileH) Die();
        }

        /// <summary>
        /// Air mode. Horizontal forces of ±500 push the body, with velocity capped at ±300
        /// horizontal and ±800 vertical. Landing returns to the on-foot mode. The rope can be
        /// launched, and holding jump adds extra lift.
        /// </summary>
        public void UpdateJump()
        {

            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
                Body.ApplyForce(new Vector2(500, 0));
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
                Body.ApplyForce(new Vector2(-500, 0));

            // With no horizontal input, X velocity moves 1 unit per frame toward zero.
            if ((!Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) && !Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right)) && (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0) && GamePad.GetState(PlayerIndex.One).DPad.Left != ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).DPad.Right != ButtonState.Pressed)
            {
                if (Body.LinearVelocity.X > 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X - 1, Body.LinearVelocity.Y);
                if (Body.LinearVelocity.X < 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X + 1, Body.LinearVelocity.Y);
            }


            // Constant downward force in addition to whatever gravity the simulator applies.
            Body.ApplyForce(new Vector2(0, 600));

            if (Body.LinearVelocity.X > 300) Body.LinearVelocity = new Vector2(300, Body.LinearVelocity.Y);
            if (Body.LinearVelocity.X < -300) Body.LinearVelocity = new Vector2(-300, Body.LinearVelocity.Y);
            if (Body.LinearVelocity.Y > 800) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, 800);
            if (Body.LinearVelocity.Y < -800) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, -800);




            // Landing is ignored while JumpInstant is true, for about 11 frames after a jump. This
            // stops a contact reported just after take-off from putting her back on foot at once.
            // Only the listed animator states are remapped.
            if (Obstructed && !JumpInstant)
            {
                State0();

                if (Animator.State == 5 || Animator.State == 9 || Animator.State == 11)
                {
                    Animator.Frame = 0;
                    Animator.State = 7;
                    
                }
                if (Animator.State == 4 || Animator.State == 8  || Animator.State == 10)
                {
                    Animator.Frame = 0;
                    Animator.State = 6;
                }

            }
            if (JumpInstant)
                JumpInstantTime++;

            if (JumpInstantTime > 10)
                JumpInstant = false;

            // Launching needs the cooldown over, an aim chosen since the last launch, and a fresh
            // press of the launch button. It does not change State; Update switches to swinging
            // once the rope reports Attached.
            if ((GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.S)))
            {
                if (RopeDelay > RopeRate)
                {
                    if (RopeAim && !LaunchPressed)
                    {
                        Rope.Launch(Body.Position, Aim);
                        RopeDelay = 0;
                        RopeAim = false;
                        LaunchPressed = true;
                    }
                }
            }

            JDelay++;
            // Holding jump adds -40 to Y velocity every fifth frame (JDelay > 4) while JumpPoints
            // last. With 4 points, this gives at most -160 on top of the -400 take-off.
            if ((Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed))
            {
                if (JumpPoints > 0 && Jumping && JDelay > 4)
                {
                    Body.LinearVelocity += new Vector2(0, -40);
                    JumpPoints--;
                    JDelay = 0;
                }
                if (JumpPoints <= 0) Jumping = false;
            }
        }
        /// <summary>
        /// Swing mode. Forces of ±400 push the body, the triggers change rope length, and the
        /// velocity is damped on both axes when there is no horizontal input. The rotation is held
        /// at 0. The jump button lets go of the rope and the launch button fires a new one.
        /// </summary>
        public void UpdateSwing()
        {
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
                Body.ApplyForce(new Vector2(400, 0));
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
                Body.ApplyForce(new Vector2(-400, 0));

            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.R) || GamePad.GetState(PlayerIndex.One).Triggers.Right > 0)
            {
                Shrink = true;
            }
            else
            {
                Shrink = false;
            }
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.E) || GamePad.GetState(PlayerIndex.One).Triggers.Left > 0)
            {
                Extend = true;
            }
            else
            {
                Extend = false;
            }
            
            if (!Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) && !Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) && (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0) && GamePad.GetState(PlayerIndex.One).DPad.Left != ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).DPad.Right != ButtonState.Pressed)
            {
                if (Body.LinearVelocity.X > 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X - 1, Body.LinearVelocity.Y);
                if (Body.LinearVelocity.X < 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X + 1, Body.LinearVelocity.Y);
                if (Body.LinearVelocity.Y > 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, Body.LinearVelocity.Y - 1);
                if (Body.LinearVelocity.Y < 0) Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, Body.LinearVelocity.Y + 1);
            }

            Body.Rotation = 0;
            // Shrink and Extend share LengthDelay, so the rope length changes once every 10 frames
            // while either trigger is held.
            if (Shrink)
            {
                LengthDelay++;
                // The counter is compared with equality and is not reset when the triggers are
                // released, so leftover counts carry into the next hold. With both triggers held,
                // it rises by 2 per frame.
                if (LengthDelay == 10)
                {
                    Rope.Shrink();
                    LengthDelay = 0;
                }
            }
            if (Extend)
            {
                LengthDelay++;
                if (LengthDelay == 10)
                {
                    Rope.Extend();
                    LengthDelay = 0;
                }
            }
            // && binds tighter than ||. Jump counts only when APressed is false, while the launch
            // button counts whenever it is held.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !APressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.A) && !APressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.S) || GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed)
            {
                // While the launch button is held, the jump branch is skipped even if jump is also
                // pressed. Rope.End(0) is only evaluated when LaunchPressed is false, and its
                // result gates the relaunch.
                if ((Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.S) || GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed))
                {
                    if (!LaunchPressed && Rope.End(0) && RopeDelay > RopeRate && RopeAim)
                    {
                        Rope.Launch(Body.Position, Aim);
                        State2();
                        RopeDelay = 0;
                        RopeAim = false;
                        LaunchPressed = true;
                    }
                }
                else
                {
                    // Latches jump so the same press cannot also trigger a ground jump in
                    // UpdateFoot after leaving the rope.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.A))
                        APressed = true;

                    Rope.End(0);
                    if (Animator.State == 9)
                        Animator.State = 11;
                    if (Animator.State == 8)
                        Animator.State = 10;
                }
            }
        }

        /// <summary>
        /// On-foot mode. Without ice, walking writes AccelTime straight into X velocity. On ice,
        /// force is applied instead. It also handles standing, walking off ledges, launching the
        /// rope and jumping.
        /// </summary>
        public void UpdateFoot()
        {
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0 || GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
            {
                if (Animator.State != 6 && Animator.State != 7) 
                Animator.State = 1;
                if (Iced)
                {
                    // On ice, the +4 step is overwritten two lines later by the actual X velocity.
                    // The force of 300 is only applied while speed is under 1000.
                    if (AccelTime < 400) AccelTime += 4;
                    if (Body.LinearVelocity.X < 1000)
                        Body.ApplyForce(new Vector2(300, 0));
                    
                    AccelTime = (int)Body.LinearVelocity.X;
                }
                else
                {
                    // Reversing direction first resets AccelTime to 0. It then rises by 3 per
                    // frame while under 220, going 0, 3 … 219, 222, so the top walking speed is
                    // 222.
                    if (AccelTime < 0) AccelTime = 0;
                    if (AccelTime < 220) AccelTime += 3;
                    Body.LinearVelocity = new Vector2(AccelTime, Body.LinearVelocity.Y);
                }
            }
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < 0 || GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
            {
                if (Animator.State != 6 && Animator.State != 7)
                Animator.State = 0;
                if (Iced)
                {
                    if (AccelTime > -400) AccelTime -= 4;
                    if (Body.LinearVelocity.X > -1000)
                        Body.ApplyForce(new Vector2(-300, 0));
                    
                    AccelTime = (int)Body.LinearVelocity.X;
                }
                else
                {
                    if (AccelTime > 0) AccelTime = 0;
                    if (AccelTime > -220) AccelTime -= 3;
                    Body.LinearVelocity = new Vector2(AccelTime, Body.LinearVelocity.Y);
                }
            }
            // Upward drift is removed while touching ground. Without contact, 30 is added to Y
            // velocity every frame.
            if (Body.LinearVelocity.Y < -1 && Obstructed)
                Body.LinearVelocity = new Vector2(Body.LinearVelocity.X, 0);
            if(!Obstructed)
            Body.LinearVelocity += Vector2.UnitY * 30;
            if ((!Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Left) && !Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Right) && (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X == 0) && GamePad.GetState(PlayerIndex.One).DPad.Left != ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).DPad.Right != ButtonState.Pressed))
            {
                if (Animator.State == 1 && (Animator.State != 6 && Animator.State != 7)) { Animator.Frame = 0; Animator.State = 3; }
                if (Animator.State == 0) 
                    if (Animator.State != 6 || Animator.State != 7) { Animator.Frame = 0; Animator.State = 2; }
                // Standing still on non-icy ground stops the body fully, switches off gravity, and
                // forces both contact flags on. This keeps her in the on-foot mode while idle.
                if (!Iced)
                {
                    AccelTime = 0;
                    Body.LinearVelocity = new Vector2(0, 0);
                    Body.Rotation = 0;
                    Body.IgnoreGravity = true;
                    Obstructed = true;
                    Obstructed2 = true;
                }
            }
            else Body.IgnoreGravity = false;


                if ((GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.S)))
            {
                if (RopeDelay > RopeRate)
                {
                    if (RopeAim && !LaunchPressed)
                    {
                        // Gravity is restored before launching, because idling may have turned it
                        // off.
                        Body.IgnoreGravity = false;
                        Rope.Launch(Body.Position, Aim);
                        RopeDelay = 0;
                        RopeAim = false;
                        LaunchPressed = true;
                    }
                }
            }
            if ((Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.A) || GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed))
            {
                // A ground jump needs contact and a fresh press. It sets Y velocity -400 and 4
                // extra boosts, and starts the JumpInstant window. Obstructed is cleared while
                // Obstructed2 is kept true, and the animator state is picked from the current one.
                if (Obstructed && !APressed)
                {
                    Body.IgnoreGravity = false;
                    State2();
                    Body.LinearVelocity += new Vector2(0, -400);
                    Obstructed = false;
                    Obstructed2 = true;
                    ObsDelay = 0;
                    Delay = 0;
                    Jumping = true;
                    JumpPoints = 4;
                    JumpInstant = true;
                    JumpInstantTime = 0;
                    if (Animator.State == 1 || Animator.State == 3 || Animator.State == 7)
                    {
                        Animator.Frame = 0;
                        Animator.State = 5;
                        
                    }
                    if (Animator.State == 0  || Animator.State == 2 || Animator.State == 6)
                    {
                        Animator.Frame = 0;
                        Animator.State = 4;
                    }
                    APressed = true;

                }
            }
            
            // The check runs before ObsDelay advances. After about six frames without contact, the
            // next call switches to the air mode, for example after walking off a ledge.
            if (!Obstructed2)
            {
                Body.IgnoreGravity = false;
                State2();

            }
            if (ObsDelay <= 5)
                ObsDelay++;
            if (ObsDelay > 5)
            {
                Obstructed2 = false;

            }

            // Iced is cleared at the end of every on-foot update. It only stays true for frames in
            // which something sets it again before this runs.
            Iced = false;

        }
     

        /// <summary>
        /// Collision handler. It returns false for the unicorn, Hook2Group geometries and the
        /// rope's hook, so those contacts are dropped, and returns true for everything else. A
        /// contact also marks ground when it lies between the two bodies' Y positions and within 14
        /// pixels of the player's X; for X = 100, that means between 86 and 114.
        /// </summary>
        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {

            if ((g1 == Game.Unicorn.Geom) || g2 == Game.Unicorn.Geom) return false;
            if ((g1.CollisionGroup == (short)CollisionGroup.Hook2Group) || g2.CollisionGroup == (short)CollisionGroup.Hook2Group) return false;
            if ((g1 == Rope.HookGeom) || g2 == Rope.HookGeom) return false;
            
            
            // The body's Y is set to g1's Y before the contact points are tested, so the X window
            // below is measured from the updated body position.
            Body.Position = new Vector2(Body.Position.X, g1.Position.Y);
            foreach (Contact c in contactList)
            {
                
                if (c.Position.Y <= g2.Body.Position.Y && c.Position.Y > g1.Body.Position.Y &&
                    c.Position.X < Body.Position.X + 20 - 6 && c.Position.X > Body.Position.X - 20 + 6)
                {
                    


                    // Restarts both contact timers. Obstructed then lasts about 3 frames and
                    // Obstructed2 about 6, unless another contact renews them.
                    Obstructed = true;
                    Obstructed2 = true;
                    Delay = 0;
                    ObsDelay = 0;

                }
            }
            return true;
        }

        public void State0()
        {
            State = 0;
           

        }

        /// <summary>
        /// Enters swinging. The animator's current state is mapped to 9 or 8 from its own list,
        /// with the frame restarted at 0.
        /// </summary>
        public void State1()
        {
            State = 1;
            if (Animator.State == 5 || Animator.State == 3 || Animator.State == 1 || Animator.State == 11)
            {
                Animator.Frame = 0;
                Animator.State = 9;
                
            }

            if (Animator.State == 4 || Animator.State == 2 || Animator.State==0 || Animator.State == 10)
            {
                Animator.Frame = 0;
                
                Animator.State = 8;
                
            }
        }

        /// <summary>
        /// Enters the air mode. Animator states 9 and 8 map to 5 and 4, with Frame set to that
        /// animation's Frames count, which is the last frame.
        /// </summary>
        public void State2()
        {
            State = 2;
            
            if (Animator.State == 9)
            {
                Animator.State = 5;
                Animator.Frame = Animator.Animation[Animator.State].Frames;
                
            }
            if (Animator.State == 8)
            {
                Animator.State = 4;
                Animator.Frame = Animator.Animation[Animator.State].Frames;
                
            }
        }
        /// <summary>
        /// Releases the body and the rope and removes the unicorn. The geometry is not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            Body.Dispose();
            Rope.Dispose();
            Unicorn.Destroy();
        }
    }
}
