/*
 * Moves a physics rectangle in a fixed direction at one of three speeds, and plays a one-shot poof
 * animation where it was spawned. Body, Geom and Spawned are static, so every instance shares
 * them. Spawn creates the body and geometry and must run before Update moves them. Update counts
 * frames, picks speed and animation from State, and destroys the body once it leaves the map.
 * Collisions stop it, or remove it if they happen soon after spawning.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Unicorn.Engine;

namespace Unicorn.Game
{
	class UnicornObject
	{
		UnicornAnimationRenderer Animator;
		UnicornAnimationRenderer Poof;

		Texture2D Sprite;
		
		PhysicsSimulator Sim;
		public static Body Body;
		public static Geom Geom;
		
		Vector2 Direction;

		int State;
		int Speed;
		bool Collided;
		int Timer;

		float Rotation;

		Vector2 PoofPos;
		
		public static bool Spawned;

		public UnicornObject(PhysicsSimulator sim, ContentManager content)
		{
			Sprite = content.Load<Texture2D>("player\\tunicorn");

			Animator = new UnicornAnimationRenderer();
			Poof = new UnicornAnimationRenderer();
			Poof.Done = true;

			Sim = sim;
		}

		public void Spawn (Vector2 Position, Vector2 direction)
		{
			Body = BodyFactory.Instance.CreateRectangleBody(Sim, 180, 120, 2);
			Geom = GeomFactory.Instance.CreateRectangleGeom(Sim, Body, 110, 80);

			Direction = direction;

			Geom.CollisionGroup = 3;

			Body.Position = Position;
			Body.IgnoreGravity = true;

			Spawned = true;

			State = 0;

			Geom.Collision += onCollide;

			// Atan only returns values between -π/2 and π/2, so (1,0) and (-1,0) both give 0.
			// Left-facing art comes from the Animator states 3–5 instead.
			Rotation = (float) Math.Atan(direction.Y / direction.X);
			Poof.State = 6;
			Poof.Done = false;
			Poof.Frame = 0;
			PoofPos = Position;
		}

		public void Destroy()
		{
			// Destroy can run from both the bounds check and onCollide, and this guard keeps a
			// second call from disposing again.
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
				Animator.Draw (batch, Geom.Position, Rotation);
			}

			if (Poof.Done)
			{
				return;
			}

			Poof.Draw (batch, PoofPos, Rotation);
		}

		public void Update()
		{
			Animator.Update();

			if (!Poof.Done)
			{
				Poof.Update();
			}

			// Timer stops at 100 and is reset by Destroy. onCollide compares it with 50.
			if (Timer < 100 && Spawned)
			{
				Timer++;
			}

			// Collided stays true until Destroy, so State keeps returning to 2 even after
			// ChangeSpeed.
			if (Collided)
			{
				State = 2;
			}

			switch (State)
			{
				case 0:
					Speed = 100;
				Animator.State = 1;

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

			if (!Spawned)
			{
				return;
			}

			// Direction is not normalised, so its length also scales the velocity.
			Body.LinearVelocity = Direction * Speed;
			Body.Rotation = 0;

			// The map bounds are in pixels: tile count times tile size.
			if (Body.Position.X < 0 ||
				Body.Position.Y < 0 ||
				Body.Position.X > Map.Data.Width * Map.TileW ||
				Body.Position.Y > Map.Data.Height * Map.TileH)
			{
				Destroy();
			}

		}

		public void ChangeSpeed()
		{
			State = State + 1;

			// The states cycle 0 (speed 100), 1 (speed 200), 2 (stopped), then back to 0.
			if (State > 2)
			{
				State = 0;
			}
		}

		public bool onCollide(Geom g1, Geom g2, ContactList contactList)
		{
			// Returning false makes the physics ignore contacts with the spike ball and the girl.
			if (g1.CollisionGroup == (int)EntityCollisionGroup.SpikeBall || g2.CollisionGroup == (int)EntityCollisionGroup.SpikeBall || g1.CollisionGroup == (int)CollisionGroup.GirlGroup || g2.CollisionGroup == (int)CollisionGroup.GirlGroup)
			{
				return false;
			}

			if (g1 == Rope.HookGeom || g2 == Rope.HookGeom || !Spawned)
			{
				return true;
			}

			State = 2;
			Collided = true;

			// a collision right after spawning removes the unicorn
			if (Timer < 50)
			{
				Destroy();
			}

			return true;
		}
	}
}
