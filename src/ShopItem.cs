/*
 * Holds one fixed shop offer: its display texts, icon and the action that buys it. All fields are
 * set only in the constructor.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    /// <summary>
    /// One offer of the shop; buy is called with the product id once the player confirms.
    /// </summary>
    public class ShopItem
    {
        public string productId { get; private set; }
        public string title { get; private set; }
        public string description { get; private set; }
        /// <summary>
        /// Price and currency code stay strings and are only joined with a space for display.
        /// </summary>
        public string price { get; private set; }
        public string currencyCode { get; private set; }
        public Texture2D icon { get; private set; }
        /// <summary>
        /// Called by Shop with this offer's productId after the player answers yes.
        /// </summary>
        public Action<string> buy { get; private set; }

        public ShopItem(string productId, string title, string description, string price, string currencyCode, Texture2D icon, Action<string> buy)
        {
            this.productId = productId;
            this.title = title;
            this.description = description;
            this.price = price;
            this.currencyCode = currencyCode;
            this.icon = icon;
            this.buy = buy;
        }
    }
}
