/*
 * Declares an empty engine Buttons class with only a parameterless constructor.
 */
using Microsoft.Xna.Framework;

namespace Unicorn.Engine
{
    class Buttons
    {
        public Buttons()
        {
        }
    }
}
