// Stand-in for MonoGame's Microsoft.Xna.Framework.Input.Touch.TouchPanel, which DesktopGL never
// feeds: the phone's touch screen is the mouse here, its left button one finger.
using System;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        /// <summary>Where the finger is read from: the mouse.</summary>
        internal static Func<MouseState> readMouse = Mouse.GetState;

        static bool wasDown;
        static int touchId;

        /// <summary>
        /// Pressed on the frame the button goes down, Moved while it stays down, Released on the
        /// frame it goes up, nothing while it is up. Each press is a new finger id.
        /// </summary>
        public static TouchCollection GetState()
        {
            MouseState mouse = readMouse();
            bool isDown = mouse.LeftButton == ButtonState.Pressed;
            bool was = wasDown;
            wasDown = isDown;
            if (!isDown && !was)
            {
                return new TouchCollection();
            }
            if (isDown && !was)
            {
                touchId++;
            }
            TouchLocationState state = isDown ? (was ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released;
            return new TouchCollection(new[] { new TouchLocation(touchId, state, new Vector2(mouse.X, mouse.Y)) });
        }
    }
}
