using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    /// <summary>
    /// Something the entity manager updates; the player is one.
    /// </summary>
    interface Entity
    {
        void Update(GameTime gameTime);
        void Draw(SpriteBatch batch, SpriteBatch overlay);
        void Dispose();
    }
}
