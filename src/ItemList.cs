/*
 * Keeps the fixed catalogue of collectible items and draws their sprites from one shared sheet.
 * The constructor builds each item with a rectangle from a 64-pixel grid, and both fetching and
 * drawing then find items by id with a linear search.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MoneyRunner
{
	public class ItemList
	{
		List<MyItem> items;
		Texture2D texture;

		/// <summary>
		/// Read once in the constructor, so later changes to Game1.screenScale are not picked up
		/// here.
		/// </summary>
		float scale;

		public ItemList()
		{
			this.items = new List<MyItem>();
			this.scale = Game1.screenScale;
			this.texture = MyTextures.defaultItems;

			//LISTA GOTOWYCH PRZEDMIOTÓW

			items.Add(new MyItem(1, getItemRectangle(0, 0), "get money", "5", "swing", new Color(200, 210, 200, 200)));
			items.Add(new MyItem(2, getItemRectangle(1, 0), "get money", "10", "swing", new Color(240, 80, 50, 200)));
			items.Add(new MyItem(3, getItemRectangle(2, 0), "get money", "20", "swing", new Color(40, 100, 240, 200)));
			items.Add(new MyItem(4, getItemRectangle(3, 0), "get money", "50", "swing", new Color(230, 100, 30, 200)));

			items.Add(new MyItem(5, getItemRectangle(0, 1), "get money", "100", "swing", new Color(30, 200, 50, 200)));
			items.Add(new MyItem(6, getItemRectangle(1, 1), "get money", "200", "swing", new Color(200, 200, 40, 200)));
			items.Add(new MyItem(7, getItemRectangle(2, 1), "get money", "500", "swing", new Color(180, 20, 180, 200)));

			// Ids jump from 7 to 33, so lookups go by id and never by list position.
			items.Add(new MyItem(33, getItemRectangle(3, 1), "get life", "1", "pulse", new Color(255, 20, 20, 200)));
			items.Add(new MyItem(34, getItemRectangle(0, 2), "get air", "5", "pulse", new Color(180, 220, 245, 220)));

		}

		/// <summary>
		/// Returns the first item with this id, or null when none matches.
		/// </summary>
		public MyItem getItem(int itemId)
		{

			return this.items.Find(x => x.id == itemId);
		}

		/// <summary>
		/// Column x and row y of the grid; for example, (3, 1) gives Rectangle(192, 64, 64, 64).
		/// </summary>
		public Rectangle getItemRectangle(int x, int y)
		{
			return new Rectangle(32 * 2 * x, 32 * 2 * y, 32 * 2, 32 * 2);
		}



		/// <summary>
		/// itemId must be in the list. Position is in 32-unit tiles, so position (2, 3) with
		/// offsetX 10 and scale 2 draws at (108, 192). Drawing at half the scale shows the 64-pixel
		/// cell as one 32-unit tile.
		/// </summary>
		public void DrawItem(SpriteBatch sb, int itemId, Vector2 position, float offsetX)
		{
			MyItem tempItem = this.items.Find(x => x.id == itemId);
			Vector2 offsetVector = new Vector2(-offsetX, 0);
			sb.Draw(this.texture, (offsetVector + position * 32) * this.scale, tempItem.rectangle, Color.White, 0, new Vector2(0, 0), this.scale / 2, 0, 0);
		}

		public void DrawItem(SpriteBatch sb, int itemId, Vector2 position, Vector2 offset)
		{
			MyItem tempItem = this.items.Find(x => x.id == itemId);
			sb.Draw(this.texture, (position * 32 - offset) * this.scale, tempItem.rectangle, Color.White, 0, new Vector2(0, 0), this.scale / 2, 0, 0);
		}
	}
}
