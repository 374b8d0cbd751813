/*
 * Holds an item id at a tile position. Its 20-pixel hit box sits 6 pixels inside the tile on every
 * side.
 */
using Microsoft.Xna.Framework;

namespace MoneyRunner
{
    public class Item
    {
        public Vector2 position { get; private set; }
        public int itemId { get; private set; }
        public Rectangle hitBox { get; private set; }
        public Item(Vector2 position, int itemId) {
            this.position = position;
            this.itemId = itemId;
            // Tile (3, 2) gives a hit box starting at pixel (102, 70), centred in its 32-pixel
            // cell.
            hitBox = new Rectangle((int)(position.X * 32 + 6), (int)(position.Y * 32 + 6), 20, 20);
        }
    }
}
