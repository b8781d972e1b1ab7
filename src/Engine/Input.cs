/*
 * Declares an empty engine Input class with only a parameterless constructor.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Unicorn.Engine
{
    class Input
    {
        public Input()
        {
        }
    }
}
