/*
 * Shows the shop as a modal overlay with three pages of offers, one page visible at a time. The
 * constructor fixes every hit area and draw rectangle from the background texture size and the
 * screen scale. Update turns finger releases into closing, page switches or a buy prompt. Draw
 * paints the same rectangles, so taps and pictures always line up. While a buy prompt is open,
 * isAsking makes Update ignore all touches until askBuyItem gets its answer and clears the flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace MoneyRunner
{
    /// <summary>
    /// One page of the shop and its offers.
    /// </summary>
    public class ShopSite
    {
        /// <summary>
        /// Offers in list order; an offer's index picks its slot in getItemRect, so insertion order
        /// is display order.
        /// </summary>
        public List<ShopItem> items { get; private set; }

        public ShopSite()
        {
            items = new List<ShopItem>();
        }

        /// <summary>
        /// No duplicate check: adding the same offer twice shows it in two slots.
        /// </summary>
        public void addItem(ShopItem item)
        {
            items.Add(item);
        }
    }

    /// <summary>
    /// Modal shop overlay with three pages: golden hearts, heart containers and premium. It
    /// closes by setting Game1.isShowShop to false and calling the close action.
    /// </summary>
    public class Shop
    {
        public ShopSite goldenHeartSite { get; private set; }
        public ShopSite redHeartSite { get; private set; }
        public ShopSite premiumSite { get; private set; }
        /// <summary>
        /// Always one of the three pages above; it starts on the golden heart page and
        /// clearShopitems does not reset it.
        /// </summary>
        public ShopSite activeSite { get; private set; }

        public Rectangle frameRect { get; private set; }
        public Rectangle closeIconRect { get; private set; }
        public Rectangle screenRect { get; private set; }
        public Rectangle goldenHeartIconRect { get; private set; }
        public Rectangle redHeartIconRect { get; private set; }
        public Rectangle premiumIconRect { get; private set; }
        public Vector2 descriptionPos { get; private set; }
        /// <summary>
        /// Finger id of the most recent press; only a release with this id counts as a tap.
        /// </summary>
        public int touchId { get; private set; }

        Action closeAction;
        /// <summary>
        /// True while the buy dialog is open; Update returns at once while it is set.
        /// </summary>
        bool isAsking = false;
        /// <summary>
        /// Read once here, so a later change to Game1.screenScale leaves all rectangles as built.
        /// </summary>
        float scale;

        public Shop(Action closeAction)
        {
            this.closeAction = closeAction;
            goldenHeartSite = new ShopSite();
            redHeartSite = new ShopSite();
            premiumSite = new ShopSite();
            activeSite = goldenHeartSite;

            scale = Game1.screenScale;
            screenRect = new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight);
            // Centred on screen, placed as the info page places it.
            Vector2 baseVector = new Vector2(Game1.screenWidth / 2 - (MyTextures.shopBackground.Width * scale / 2), Game1.screenHeight / 2 - (MyTextures.shopBackground.Height * scale / 2));
            // The frame is the background texture scaled by scale; every other rectangle is an
            // offset from its corner in unscaled units times scale.
            frameRect = new Rectangle((int)baseVector.X, (int)baseVector.Y, (int)(MyTextures.shopBackground.Width * scale), (int)(MyTextures.shopBackground.Height * scale));
            // A 48-unit square, 8 units in from the frame's top-right corner; e.g. scale 2, frame
            // X 100, width 800 gives X = 100 + 800 - 96 - 16 = 788 and size 96.
            closeIconRect = new Rectangle((int)(baseVector.X + frameRect.Width - 48 * scale - 8 * scale), (int)(baseVector.Y + 8 * scale), (int)(48 * scale), (int)(48 * scale));
            // The page icons stand in a column along the left edge of the frame.
            goldenHeartIconRect = new Rectangle((int)(baseVector.X + 8 * scale), (int)(baseVector.Y + 8 * scale), (int)(48 * scale), (int)(48 * scale));
            // Each icon sits 56 units below the previous one: a 48-unit icon plus an 8-unit gap.
            redHeartIconRect = new Rectangle(goldenHeartIconRect.X, (int)(goldenHeartIconRect.Y + 56 * scale), goldenHeartIconRect.Width, goldenHeartIconRect.Height);
            premiumIconRect = new Rectangle(goldenHeartIconRect.X, (int)(redHeartIconRect.Y + 56 * scale), goldenHeartIconRect.Width, goldenHeartIconRect.Height);
            // 64 units clears the icon column (8 margin + 48 icon + 8 gap).
            descriptionPos = new Vector2(baseVector.X + 64 * scale, baseVector.Y + 10 * scale);
        }

        /// <summary>
        /// Empties all three pages but leaves activeSite as it was.
        /// </summary>
        public void clearShopitems()
        {
            goldenHeartSite.items.Clear();
            redHeartSite.items.Clear();
            premiumSite.items.Clear();
        }

        /// <summary>
        /// The offers stand in two columns below the page description.
        /// </summary>
        Rectangle getItemRect(int index)
        {
            // Even indices go left and odd go right; rows are 60 units apart from y 110. E.g.
            // index 3: column 3 % 2 = 1 gives X = frame.X + 264 * scale, row 3 / 2 = 1 gives Y =
            // frame.Y + 170 * scale. A 190 x 52 slot leaves a 10-unit gap between columns and 8
            // between rows. Nothing bounds the index, so many offers run past the frame.
            return new Rectangle((int)(frameRect.X + (64 + (index % 2) * 200) * scale), (int)(frameRect.Y + (110 + (index / 2) * 60) * scale), (int)(190 * scale), (int)(52 * scale));
        }

        public void Update(TouchCollection tc, GameTime gameTime)
        {
            // Presses are also dropped here, so touchId keeps its old value while the dialog is
            // open.
            if (isAsking)
            {
                return;
            }
            // A tap is a press and a release by the same finger; the release position counts.
            foreach (TouchLocation tl in tc)
            {
                if (tl.State == TouchLocationState.Pressed)
                {
                    // A later press overwrites the id, so with two fingers down only the last
                    // one's release counts.
                    touchId = tl.Id;
                }
                else if (tl.State == TouchLocationState.Released && tl.Id == touchId)
                {
                    // Checked before the page icons: the close icon and any tap outside the frame
                    // both close the shop.
                    if (closeIconRect.Contains(tl.Position) || !frameRect.Contains(tl.Position))
                    {
                        // The flag is cleared before closeAction runs, so the action sees the shop
                        // as already closed.
                        Game1.isShowShop = false;
                        closeAction();
                    }
                    else if (goldenHeartIconRect.Contains(tl.Position))
                    {
                        activeSite = goldenHeartSite;
                    }
                    else if (redHeartIconRect.Contains(tl.Position))
                    {
                        activeSite = redHeartSite;
                    }
                    else if (premiumIconRect.Contains(tl.Position))
                    {
                        activeSite = premiumSite;
                    }
                    else
                    {
                        // The loop does not stop after a hit. Slots do not overlap, so at most one
                        // offer matches a tap.
                        for (int i = 0; i < activeSite.items.Count; i++)
                        {
                            if (getItemRect(i).Contains(tl.Position))
                            {
                                // Not awaited: the call runs synchronously up to its first await,
                                // so isAsking is already set when this returns.
                                askBuyItem(activeSite.items[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// async void: taps on the shop are ignored until the answer comes; yes (button 0) calls
        /// the offer's buy action.
        /// </summary>
        public async void askBuyItem(ShopItem item)
        {
            // Set before the first await, so the next Update call already returns early.
            isAsking = true;

            // Every text is looked up in its language list by Language.CountryId; the placeholders
            // take the offer's title and its price joined to the currency code with a space.
            string text = Language.buyItemText.Find(x => x.country == Language.CountryId).text
                .Replace("$$ItemName$$", item.title).Replace("$$Price$$", item.price + " " + item.currencyCode);
            // The result is the index of the pressed button: 0 is yes, 1 is no.
            int? result = await MessageBox.Show(Language.buyText.Find(x => x.country == Language.CountryId).text, text,
                new[] { Language.yesText.Find(x => x.country == Language.CountryId).text
                      , Language.noText.Find(x => x.country == Language.CountryId).text });

            // Any other answer, including null, buys nothing.
            if (result == 0)
            {
                item.buy(item.productId);
            }

            // Cleared only after the buy action returns, so touches stay blocked while it runs.
            isAsking = false;
        }

        public void Draw(SpriteBatch sb)
        {
            // All parts use layer depth 0.5, so how they stack depends on the sort mode the caller
            // gave the sprite batch.
            sb.Draw(MyTextures.blackOverlay, screenRect, MyTextures.blackOverlay.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(MyTextures.shopBackground, frameRect, MyTextures.shopBackground.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(MyTextures.quitButton, closeIconRect, MyTextures.quitButton.Bounds, Color.Red, 0, Vector2.Zero, SpriteEffects.None, 0.5f);

            // The active page's icon is drawn with its pushed texture.
            Texture2D goldenHeartIcon = activeSite == goldenHeartSite ? MyTextures.shopGoldenHeartIconPushed : MyTextures.shopGoldenHeartIcon;
            Texture2D redHeartIcon = activeSite == redHeartSite ? MyTextures.shopRedHeartIconPushed : MyTextures.shopRedHeartIcon;
            Texture2D premiumIcon = activeSite == premiumSite ? MyTextures.shopPremiumIconPushed : MyTextures.shopPremiumIcon;
            sb.Draw(goldenHeartIcon, goldenHeartIconRect, goldenHeartIcon.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(redHeartIcon, redHeartIconRect, redHeartIcon.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.Draw(premiumIcon, premiumIconRect, premiumIcon.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);

            // The golden heart description is the default; the other two replace it only when
            // their page is active.
            List<LanguageItem> description = Language.GoldenHeartDescription;
            if (activeSite == redHeartSite) { description = Language.HeartContainerDescription; }
            else if (activeSite == premiumSite) { description = Language.PremiumDescription; }
            sb.DrawString(MyTextures.MainFont, description.Find(x => x.country == Language.CountryId).text, descriptionPos, Color.Black, 0, Vector2.Zero, 0.12f * scale, SpriteEffects.None, 0);

            for (int i = 0; i < activeSite.items.Count; i++)
            {
                ShopItem item = activeSite.items[i];
                Rectangle r = getItemRect(i);
                // The offer icon is a square as tall as the slot, on its left edge.
                sb.Draw(item.icon, new Rectangle(r.X, r.Y, r.Height, r.Height), item.icon.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
                // Title text starts 4 units right of the icon; the price goes 22 units lower, in
                // dark green.
                Vector2 textPos = new Vector2(r.X + r.Height + 4 * scale, r.Y + 4 * scale);
                sb.DrawString(MyTextures.MainFont, item.title, textPos, Color.Black, 0, Vector2.Zero, 0.13f * scale, SpriteEffects.None, 0);
                sb.DrawString(MyTextures.MainFont, item.price + " " + item.currencyCode, textPos + new Vector2(0, 22 * scale), Color.DarkGreen, 0, Vector2.Zero, 0.13f * scale, SpriteEffects.None, 0);
            }
        }
    }
}
