/*
 * Wraps one XNA key and reports, on each call, whether the keyboard's current state holds it down.
 */
using Microsoft.Xna.Framework.Input;

namespace Unicorn.Engine
{
    class KeyboardButton
    {
        Keys Key;

        public KeyboardButton(Keys key)
        {
            Key = key;
        }

        public bool IsPressed()
        {
            if (Keyboard.GetState().IsKeyDown(Key))
            {
                return true;
            }

            return false;
        }
    }
}
