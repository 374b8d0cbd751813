/*
 * Holds one tile. It stores the tile's grid position, the tile id to draw, and a pixel hit box
 * exactly one tile in size.
 */
using Microsoft.Xna.Framework;

namespace MoneyRunner
{
    public class Block
    {
        public Vector2 position { get; private set; }
        public int tileId { get; private set; }
        public Rectangle hitBox { get; private set; }
        public Block(Vector2 position, int tileId) {
            this.position = position;
            this.tileId = tileId;
            // Tile (3, 2) becomes a 32-pixel square starting at pixel (96, 64).
            hitBox = new Rectangle((int)(position.X * 32), (int)(position.Y * 32), 32, 32);
        }
    }
}
