/*
 * Holds one horizontal slice of the level: layered block lists, fluid tiles, event blocks and
 * items, plus queues of pending additions and removals. Update runs the event blocks first and
 * only then applies the queues. Any change queued before or during that pass is therefore in the
 * lists when the call returns. Each draw method works on one layer: it skips entries whose hit box
 * misses the camera and hands the rest to the tile map or the item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    public class Chunk
    {
        public int id { get; private set; }
        public int width;
        public int height;
        public float position { get; private set; }
        public List<Block> blocks { get; private set; }
        public List<Block> behindBlocks { get; private set; }
        public List<Block> aheadBlocks { get; private set; }
        public List<EventBlock> eventBlocks { get; private set; }
        public List<Block> fluidBlocks { get; private set; }
        public List<Item> items { get; private set; }

        /// <summary>
        /// These lists hold pending changes; Update applies and then clears them, so each queued
        /// entry is applied once.
        /// </summary>
        public List<Block> blocksToAdd { get; private set; }
        public List<Block> behindBlocksToAdd { get; private set; }
        public List<Block> aheadBlocksToAdd { get; private set; }
        public List<Item> itemsToAdd { get; private set; }
        public List<Block> blocksToRemove { get; private set; }
        public List<Block> behindBlocksToRemove { get; private set; }
        public List<Block> aheadBlocksToRemove { get; private set; }

        /// <summary>
        /// Pixel bounds of the chunk, starting at y 0 and spanning the full height; Contains and
        /// Intersects test against it.
        /// </summary>
        public Rectangle regionRectangle { get; private set; }

        /// <summary>
        /// The position arrives in tiles and is stored in pixels: a chunk at tile 16 starts at x
        /// 512, and width 16 with height 20 gives a 512 by 640 region.
        /// </summary>
        public Chunk(int id, int position, int width, int height) {
            this.id = id;
            this.position = position * 32;
            this.width = width;
            this.height = height;
            behindBlocks = new List<Block>();
            blocks = new List<Block>();
            aheadBlocks = new List<Block>();
            fluidBlocks = new List<Block>();
            eventBlocks = new List<EventBlock>();
            items = new List<Item>();
            regionRectangle = new Rectangle((int)this.position, 0, 32 * width, 32 * this.height);
            blocksToAdd = new List<Block>();
            behindBlocksToAdd = new List<Block>();
            aheadBlocksToAdd = new List<Block>();
            blocksToRemove = new List<Block>();
            behindBlocksToRemove = new List<Block>();
            aheadBlocksToRemove = new List<Block>();
            itemsToAdd = new List<Item>();
        }

        public bool Contains(Vector2 position) {
            return regionRectangle.Contains(position);
        }

        public bool Intersects(Rectangle collisionBox) {
            return regionRectangle.Intersects(collisionBox);
        }
        /// <summary>
        /// Each setter keeps the caller's list itself rather than a copy, so the caller's list and
        /// the chunk share later changes.
        /// </summary>
        public void setBlocks(List<Block> blocks) {
            this.blocks = blocks;
        }

        public void setBehindBlocks(List<Block> blocks) {
            behindBlocks = blocks;
        }

        public void setAheadBlocks(List<Block> blocks) {
            aheadBlocks = blocks;
        }

        public void setFluidBlocks(List<Block> blocks) {
            fluidBlocks = blocks;
        }
        public void setEventBlocks(List<EventBlock> eventBlocks) {
            this.eventBlocks = eventBlocks;
        }

        public void setItems(List<Item> items) {
            this.items = items;
        }

        /// <summary>
        /// Removals use List.Remove, which drops only the first matching instance and ignores
        /// blocks that are not present. Removals run before additions, so a block queued for both
        /// ends up in the list.
        /// </summary>
        public void Update(GameTime gameTime, Level level) {
            foreach (EventBlock eventBlock in eventBlocks) {
                eventBlock.Update(gameTime, level);
            }
            foreach (Block remove in blocksToRemove) {
                blocks.Remove(remove);
            }
            blocksToRemove.Clear();
            foreach (Block remove in behindBlocksToRemove) {
                behindBlocks.Remove(remove);
            }
            behindBlocksToRemove.Clear();
            foreach (Block remove in aheadBlocksToRemove) {
                aheadBlocks.Remove(remove);
            }
            aheadBlocksToRemove.Clear();
            // Additions come last, after the event blocks above may have queued more during this
            // call.
            blocks.AddRange(blocksToAdd);
            behindBlocks.AddRange(behindBlocksToAdd);
            aheadBlocks.AddRange(aheadBlocksToAdd);
            items.AddRange(itemsToAdd);
            blocksToAdd.Clear();
            behindBlocksToAdd.Clear();
            aheadBlocksToAdd.Clear();
            itemsToAdd.Clear();
        }

        public void DrawBehind(SpriteBatch sb, Camera camera, TileMap tileMap)
        {
            // Behind tiles are drawn before main tiles in the same pass, and anything whose hit
            // box misses the camera is skipped.
            foreach (Block behindBlock in behindBlocks) {
                if (camera.Intersects(behindBlock.hitBox)) {
                    tileMap.DrawTile(sb, behindBlock.tileId, behindBlock.position, camera.cameraPosition);
                }
            }
            foreach (Block block in blocks) {
                if (camera.Intersects(block.hitBox)) {
                    tileMap.DrawTile(sb, block.tileId, block.position, camera.cameraPosition);
                }
            }
        }

        public void DrawItems(SpriteBatch sb, Camera camera, ItemList itemList)
        {
            // Items are tested against their inset 20-pixel hit box rather than a full tile cell.
            foreach (Item item in items) {
                if (camera.Intersects(item.hitBox)) {
                    itemList.DrawItem(sb, item.itemId, item.position, camera.cameraPosition);
                }
            }
        }

        public void DrawFluidAheadPlayer(SpriteBatch sb, Camera camera, TileMap tileMap)
        {
            foreach (Block fluid in fluidBlocks) {
                if (camera.Intersects(fluid.hitBox)) {
                    tileMap.DrawTile(sb, fluid.tileId, fluid.position, camera.cameraPosition);
                }
            }
        }

        public void DrawAhead(SpriteBatch sb, Camera camera, TileMap tileMap)
        {
            foreach (Block aheadBlock in aheadBlocks) {
                if (camera.Intersects(aheadBlock.hitBox)) {
                    tileMap.DrawTile(sb, aheadBlock.tileId, aheadBlock.position, camera.cameraPosition);
                }
            }
        }

        /// <summary>
        /// This tests a fixed 16 by 16 tile square, not width and height. A chunk at x 512 accepts
        /// points with 512 ≤ x &lt; 1024 and 0 ≤ y &lt; 512.
        /// </summary>
        public bool isPlayerInChunk(Vector2 playerPosition) {
            Rectangle checkRectangle = new Rectangle((int)position, 0, 32 * 16, 32 * 16);
            if (checkRectangle.Contains(playerPosition)) {
                return true;
            }
            return false;
        }
    }
}
