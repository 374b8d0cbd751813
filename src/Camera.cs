/*
 * Keeps a scrolling view following the player inside a world whose size is given in 32-unit cells.
 * The constructor sizes the view from the game's screen size and scale, and sets a dead-zone box
 * inside it. Each Update moves the view only when the player's box leaves that dead zone, then
 * clamps the view to the world edges. After Update, Intersects tests rectangles against the
 * updated view.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MoneyRunner
{
    public class Camera
    {
        /// <summary>
        /// Top-left corner of the view in world coordinates; only Update changes it here.
        /// </summary>
        public Vector2 cameraPosition;

        /// <summary>
        /// Visible size in world units: screen size divided by the screen scale.
        /// </summary>
        float Width,Height;
        Rectangle screenRectangle;
        Rectangle boxRectangle;
        Rectangle IntersectRectangle;

        public Camera()
        {
            cameraPosition = new Vector2(0, 0);
            Width = Game1.screenWidth / Game1.screenScale;
            Height = Game1.screenHeight / Game1.screenScale;
            screenRectangle = new Rectangle(0, 0, (int)Width, (int)Height);
            IntersectRectangle = screenRectangle;
            // Dead zone inset 192 from the left and right, 64 from the top and 192 from the
            // bottom; the camera stays still while the player's box is inside it.
            boxRectangle = new Rectangle(
                192,
                64,
                (int)(Width - 192 - 192), //width
                (int)(Height - 192 - 64)); //height
        }

        public void Update(Vector2 playerPosition, int worldHeight, int worldWidth)
        {
            // Player position relative to the view; the 24x48 box is centred horizontally on it,
            // with its bottom edge at it.
            Vector2 v = (playerPosition - cameraPosition);
            Rectangle playerrectangle = new Rectangle((int)(v.X - 12),
                (int)(v.Y - 48),
                24,
                48);
            if (!boxRectangle.Contains(playerrectangle))
            {
                // Shift by the overshoot: with the box's left edge at 192 and the player's at 180,
                // the camera moves 12 left.
                if (playerrectangle.X < boxRectangle.X)
                {
                    cameraPosition.X+= playerrectangle.X - boxRectangle.X;
                }
                if (playerrectangle.Y < boxRectangle.Y)
                {
                    cameraPosition.Y+= playerrectangle.Y - boxRectangle.Y;
                }
                if (playerrectangle.X + playerrectangle.Width > boxRectangle.X + boxRectangle.Width)
                {
                    cameraPosition.X += playerrectangle.X  + playerrectangle.Width - (boxRectangle.X + boxRectangle.Width);
                }
                if (playerrectangle.Y + playerrectangle.Height > boxRectangle.Y + boxRectangle.Height)
                {
                    cameraPosition.Y += playerrectangle.Y + playerrectangle.Height - (boxRectangle.Y + boxRectangle.Height);
                }
            }


            //Make sure the camera don't go beyond the sides
            if ((cameraPosition.X + screenRectangle.Width + 1)> worldWidth * 32)
                cameraPosition.X = worldWidth * 32 - screenRectangle.Width - 1;

            // The left clamp runs after the right clamp, so a world narrower than the view pins X
            // at 0; vertically the bottom clamp runs last.
            if (cameraPosition.X < 0)
                cameraPosition.X = 0;

            if (cameraPosition.Y < 0)
                cameraPosition.Y = 0;

            if ((cameraPosition.Y + screenRectangle.Height) > worldHeight * 32)
                cameraPosition.Y = worldHeight * 32 - screenRectangle.Height;

            // Only the position is copied; the size stays as set in the constructor.
            IntersectRectangle.X = (int)cameraPosition.X;
            IntersectRectangle.Y = (int)cameraPosition.Y;
        }

        public bool Intersects(Rectangle rectangle)
        {
            return IntersectRectangle.Intersects(rectangle);
        }
    }
}
