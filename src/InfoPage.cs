/*
 * Shows a modal info window that explains the golden and the red heart over a darkened screen, and
 * closes it on a tap outside the window or on the close icon. The constructor computes the whole
 * layout once, from Game1's screen size and scale and the shopBackground texture size. Update
 * remembers the id of a press that starts in a closing area and clears Game1.isShowInfo only when
 * that same touch is released in a closing area. Draw renders the overlay, the frame, the icon,
 * the heart images from the defaultItems sheet and the text for the current language.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

namespace MoneyRunner
{
    public class InfoPage
    {
        public Rectangle frameRect { get; private set; }
        public Rectangle closeIconRect { get; private set; }
        public Rectangle screenRect { get; private set; }
        public Vector2 firstLine { get; private set; }
        public Vector2 secondLine { get; private set; }
        public Vector2 thirdLine { get; private set; }
       
        public Rectangle goldenHeartRect { get; private set; }
        public Rectangle goldenHeartMapRect { get; private set; }
        public Rectangle redHeartRect { get; private set; }
        public Rectangle redHeartMapRect { get; private set; }
        /// <summary>
        /// Id of the latest press that began outside the frame or on the close icon; it is 0 until
        /// such a press happens.
        /// </summary>
        public int touchId { get; private set; }

        /// <summary>
        /// Copied from Game1 at construction, so later changes to the screen size or scale do not
        /// move an existing page.
        /// </summary>
        public float scale, screenWidth, screenHeight;

        public InfoPage()
        {
            scale = Game1.screenScale;
            screenWidth = Game1.screenWidth;
            screenHeight = Game1.screenHeight;
            screenRect = new Rectangle(0, 0, (int)screenWidth, (int)screenHeight);
            // Centres the frame. Example: an 800x480 screen, a 400x300 texture and scale 1 give a
            // top-left corner of (200, 90).
            Vector2 baseVector = (new Vector2(screenWidth / 2 - (MyTextures.shopBackground.Width * scale / 2), screenHeight / 2 - (MyTextures.shopBackground.Height * scale / 2)));
            frameRect = new Rectangle((int)baseVector.X, (int)baseVector.Y, (int)(MyTextures.shopBackground.Width * scale), (int)(MyTextures.shopBackground.Height * scale));
            // A 48*scale square inset 8*scale from the frame's top-right corner; with the example
            // above it sits at (544, 98).
            closeIconRect = new Rectangle((int)(baseVector.X + frameRect.Width - 48 * scale - 8 * scale), (int)(baseVector.Y + 8 * scale), (int)(48 * scale), (int)(48 * scale));
            firstLine = new Vector2(frameRect.X + 8 * scale, frameRect.Y + 8 * scale);
            // Text rows are 64*scale apart, starting 8*scale inside the frame.
            secondLine = new Vector2(firstLine.X, firstLine.Y + 64*scale);
            thirdLine = new Vector2(secondLine.X, secondLine.Y + 64 * scale);
            goldenHeartRect = new Rectangle((int)firstLine.X, (int)firstLine.Y, (int)(32 * scale), (int)(32 * scale));
            // The source cells in defaultItems are 64x64 but are drawn into 32*scale squares,
            // which is half size at scale 1.
            goldenHeartMapRect = new Rectangle(192, 128, 64, 64);
            redHeartRect = new Rectangle((int)secondLine.X, (int)secondLine.Y, (int)(32 * scale), (int)(32 * scale));
            redHeartMapRect = new Rectangle(192, 64, 64, 64);
        }
        //Sucht in der Touchcollection nach Berührungen außerhalb des Fensters oder des Schließen-Symbols
        public void Update(TouchCollection tc, GameTime gameTime)
        {
            foreach (TouchLocation tl in tc)
            {
                // A press inside the frame but off the icon leaves touchId unchanged.
                if (tl.State == TouchLocationState.Pressed)
                {
                    if (!frameRect.Contains(tl.Position))
                    {
                        touchId = tl.Id;
                    }
                    if (closeIconRect.Contains(tl.Position))
                    {
                        touchId = tl.Id;
                    }
                }
                else if (tl.State == TouchLocationState.Released)
                {
                    // Both the press and the release must be in a closing area. A touch that
                    // starts outside and is released inside the frame keeps the page open.
                    if (tl.Id == touchId)
                    {
                        if(!frameRect.Contains(tl.Position))
                        {
                            Game1.isShowInfo = false;


                        }
                        if (closeIconRect.Contains(tl.Position))
                        {
                            Game1.isShowInfo = false;
                        }
                    }
                }
            }
        }

        //Zeichnet das Info-Fenster.
        public void Draw(SpriteBatch sb)
        {
            // The images use layer depth 0.5 and the text uses 0; which of them appears on top
            // depends on the sort mode the caller passes to SpriteBatch.Begin.
            sb.Draw(MyTextures.blackOverlay, screenRect, MyTextures.blackOverlay.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(MyTextures.shopBackground, frameRect, MyTextures.shopBackground.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(MyTextures.quitButton, closeIconRect, MyTextures.quitButton.Bounds, Color.Red, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(MyTextures.defaultItems, goldenHeartRect, goldenHeartMapRect, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            // Find returns null when no entry matches CountryId, and .text would then throw. Each
            // id that setCountryId accepts has an entry in this list. The text starts 32*scale to
            // the right of the icon.
            sb.DrawString(MyTextures.MainFont, Language.goldenHeartDescr.Find(x => x.country == Language.CountryId).text, firstLine + new Vector2(32 * scale, 0), Color.Black, 0, Vector2.Zero, 0.19f * scale, SpriteEffects.None, 0);
            sb.Draw(MyTextures.defaultItems, redHeartRect, redHeartMapRect, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.DrawString(MyTextures.MainFont, Language.redHeartDescr.Find(x => x.country == Language.CountryId).text, secondLine + new Vector2(32 * scale, 0), Color.Black, 0, Vector2.Zero, 0.19f * scale, SpriteEffects.None, 0);
        }
    }
}
