/*
 * A marker tile with no physics body; Create only stores its position. Each Update sets
 * Girl.Unicornable to true while the player is within one tile of it on both axes, which undoes
 * NoUnicornField. Body and Geom are never assigned, so GetBody returns null.
 */
using Unicorn.Engine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;

namespace Unicorn.Game
{
    class UnicornField : MapEntity
    {
        Body Body;
        Geom Geom;
        Vector2 position;
        public Body GetBody
        {
            get { return Body; }
        }
        public int Create(PhysicsSimulator sim, Vector2 Position, int Tile)
        {
            position = Position;
            return Tile;
        }
        public void Draw  (SpriteBatch spriteBatch)
        {
        }
        public void Update()
        {
            // The player must be within one tile width and one tile height of the stored position.
            if (position.X + Map.TileW >= Girl.Body.Position.X &&
                position.X <= Girl.Body.Position.X + Map.TileW &&
                position.Y + Map.TileH >= Girl.Body.Position.Y &&
                position.Y <= Girl.Body.Position.Y + Map.TileH)
            {
                Girl.Unicornable = true;
            }
        }

        public bool onCollide(Geom g1, Geom g2, ContactList contactList)
        {
            // The handler is never attached because no geometry is created.
            return false;
        }
        public void Dispose()
        {
        }
    }
}
