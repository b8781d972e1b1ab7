/*
 * Holds the animation tables for the unicorn and the girl and steps through them frame by frame.
 * Each Update advances a delay counter and moves to the next frame once the delay exceeds the
 * current animation's Speed. At the end of an animation, the unicorn either loops or finishes its
 * poof. The girl either loops, holds the last frame, or switches to a follow-up state. Draw then
 * asks the current Animation to render the current Frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class UnicornAnimationRenderer
    {
        private Animation[] Animation;
        public int State;
        public int Frame;
        private int Delay;

        public bool Done;
        public UnicornAnimationRenderer()
        {
            // The index used in State selects from this table. Slots 3 to 5 play their sheets
            // reversed.
            Animation = new Animation[7];
            Animation[0] = new Animation("Sprites\\Unicorn_Idle", 180, 120, 12, 0);
            Animation[1] = new Animation("Sprites\\Unicorn_Walking", 180, 120, 8, 0);
            Animation[2] = new Animation("Sprites\\Unicorn_Running", 180, 120, 6, 0);
            Animation[3] = new Animation("Sprites\\Unicorn_Idle_backwards", 180, 120, 12, 0);
            Animation[4] = new Animation("Sprites\\Unicorn_Walking_backwards", 180, 120, 8, 0);
            Animation[5] = new Animation("Sprites\\Unicorn_Running_backwards", 180, 120, 6, 0);
            Animation[6] = new Animation("Sprites\\poof", 180, 120, 8, 0);


            Animation[3].Reverse = true;
            Animation[4].Reverse = true;
            Animation[5].Reverse = true;

        }

        /// <summary>
        /// A frame lasts Speed + 1 updates, because the delay must exceed Speed. With Speed 12, the
        /// frame changes on every 13th call.
        /// </summary>
        public void Update()
        {
            Delay++;
            if (Delay > Animation[State].Speed)
            {
                Delay = 0;
                if (Frame < Animation[State].Frames)
                {
                    Frame++;
                }
                else
                {
                    // Every state except 6 loops back to frame 0. State 6 stays on its last frame
                    // and raises Done, which nothing here clears again.
                    if (State != 6)
                    {
                        Frame = 0;
                    }
                    else
                    {
                        this.Done = true;
                    }
                }
            }
        }

        /// <summary>
        /// State is read on every call, and Frame and Delay are kept as they are when a caller
        /// switches State.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 Position, float Rotation)
        {
            Animation[State].Draw(batch, Frame, Position, Rotation);
        }
    }
    #region Girl Animations

    class GirlAnimationRenderer
    {
        public Animation[] Animation;
        public int State;
        public int Frame;
        private int Delay;
        /// <summary>
        /// A state queued by callers. When it is 0 or more, it replaces the automatic EndState at
        /// the end of the current animation, and it is then reset to -1.
        /// </summary>
        public int NextState = -1;
        public GirlAnimationRenderer()
        {
            // EndState names the state that follows once an animation ends. The looping animations
            // point at their own index, the landings point at the idles (6 to 2, 7 to 3), and -2
            // means hold the final frame.
            Animation = new Animation[13];
            Animation[0] = new Animation("Sprites\\Girl_Running_Backwards", 72, 96, 7, 0);
            Animation[1] = new Animation("Sprites\\Girl_Running", 72, 96, 7, 1);
            Animation[2] = new Animation("Sprites\\Girl_Idling_Backwards", 72, 96, 16, 2);
            Animation[3] = new Animation("Sprites\\Girl_Idling", 72, 96, 16, 3);
            Animation[4] = new Animation("Sprites\\Girl_Jump_Backwards", 72, 125, 6, -2);
            Animation[5] = new Animation("Sprites\\Girl_Jump", 72, 125, 6, -2);
            Animation[6] = new Animation("Sprites\\Girl_Landing_Backwards", 72, 125, 4, 2);
            Animation[7] = new Animation("Sprites\\Girl_Landing", 72, 125, 4, 3);
            Animation[8] = new Animation("Sprites\\Girl_Swinging_Backwards", 72, 96, 9, 8);
            Animation[9] = new Animation("Sprites\\Girl_Swinging", 72, 96, 9, 9);
            Animation[10] = new Animation("Sprites\\Girl_Falling_Backwards115by72", 115, 72, 9, 10);
            Animation[11] = new Animation("Sprites\\Girl_Falling", 115, 72, 9, 11);
            // The swing animations rotate around a fixed rope-grip point instead of their centre.
            Animation[8].RopeCenterL = true;
            Animation[9].RopeCenterR = true;
            Animation[4].Reverse = true;
            Animation[6].Reverse = true;
            Animation[2].Reverse = true;
            Animation[0].Reverse = true;
            Animation[10].Reverse = true;
            Animation[8].Reverse = true;
        }
        public void Update()
        {
            Delay++;
            if (Delay > Animation[State].Speed)
            {
                Delay = 0;
                if (Frame < Animation[State].Frames)
                {
                    Frame++;
                }
                else
                {
                    // Frame is reset first, so a switch to a new state starts at frame 0.
                    Frame = 0;

                    if (NextState == -1)
                    {


                        if (Animation[State].EndState == -2)
                        {
                            // EndState -2, used by the jumps, puts Frame back to the last index,
                            // so the final jump frame is redrawn until a NextState arrives.
                            Frame = Animation[State].Frames;
                        }
                        else
                        {
                            State = Animation[State].EndState;
                        }
                    }
                    // This check runs after the EndState handling, so a queued NextState is
                    // applied here with Frame already at 0.
                    if (NextState >= 0)
                    {
                        State = NextState;
                        NextState = -1;
                    }
                }

            }
        }
        public void Draw(SpriteBatch batch, Vector2 Position, float Rotation)
        {
            Animation[State].Draw(batch, Frame, Position, Rotation);
        }
        public void Draw(SpriteBatch batch, Vector2 Position, float Rotation, Color c)
        {
            Animation[State].Draw(batch, Frame, Position, Rotation, c);
        }
    }

    #endregion
}
