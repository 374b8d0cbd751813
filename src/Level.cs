/*
 * Holds one playable level of a tile-based side-scroller: a world split into column chunks, plus
 * the player, enemies, sprites, flags, score and play timer. A level is built by loadLevel, which
 * reads a flat token array, or by loadLevelNew, which reads tagged text. Both set the world size,
 * derive chunkWidth, create the chunks and fill their block layers, items and event blocks. While
 * loadLevelNew runs, isLoadLevel is true, so the add methods write straight into chunk lists
 * instead of queuing changes. After loading, Update advances the simulation and end screens, Draw
 * paints the world layers in back-to-front order, and DrawUI paints score, time and overlays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using MoneyRunner.Code.Classes.Level;

namespace MoneyRunner
{
    public class Level
    {
        public int levelId { get; private set; }

        /// <summary>
        /// Chunk c covers world columns from c * chunkWidth, so a cell's chunk index is (int)(x /
        /// chunkWidth); every add and delete method relies on that mapping.
        /// </summary>
        public List<Chunk> chunks { get; private set; }
        /// <summary>
        /// Event blocks whose positions fall into more than one chunk; Level.Update runs these
        /// itself, while single-chunk event blocks are stored in their chunk.
        /// </summary>
        public List<EventBlock> eventBlocks { get; private set; }
        /// <summary>
        /// True only inside loadLevelNew; it switches the add methods from queued replacement to
        /// direct appends.
        /// </summary>
        bool isLoadLevel;
        
        public Player player { get; private set; }
        public List<Enemy> enemies { get; private set; }
        public TileMap tileMap { get; private set; }
        public ItemList itemList { get; private set; }

        public List<Sprite> sprites { get; private set; }
        /// <summary>
        /// Bubbles are kept apart from sprites because Update also removes them on reaching a fluid
        /// surface, and Draw paints them before the ahead blocks instead of on top of everything.
        /// </summary>
        public List<Sprite> bubbleSprites { get; private set; }

        public Camera camera { get; private set; }
        /// <summary>
        /// Kept as a float; DrawUI formats it with no fractional digits.
        /// </summary>
        public float score { get; private set; }
        public List<Flag> flags { get; private set; }
        /// <summary>
        /// A second ID set with the same no-duplicates rule as flags, filled by setGameFlag.
        /// </summary>
        public List<Flag> collectedGameFlags { get; private set; }

        /// <summary>
        /// Source rectangle in unscaled pixels, sized to the visible area; Draw moves a copy of it
        /// with the camera for the background.
        /// </summary>
        public Rectangle backgroundRect { get; private set; }
        /// <summary>
        /// Visible width in unscaled pixels, for example 1280 / 2 = 640 at screenScale 2.
        /// </summary>
        float seeWidth;

        /// <summary>
        /// World size in cells; both loaders overwrite the constructor defaults.
        /// </summary>
        public int worldWidth { get; private set; }
        public int worldHeight { get; private set; }
        /// <summary>
        /// Columns per chunk (1 to 3), derived from the world size during loading.
        /// </summary>
        public int chunkWidth { get; private set; }

        public Vector2 playerStart { get; private set; }
        public string tileSet { get; private set; }
        public string dayTime { get; private set; }

        /// <summary>
        /// Seconds of play; Update adds to it only while the player is alive, not in the goal and
        /// the game is not over.
        /// </summary>
        public double needetTime { get; private set; }
        /// <summary>
        /// Defaults to 1; only loadLevelNew reads a value from the level data.
        /// </summary>
        public float Gravity { get; private set; }

        /// <summary>
        /// Seconds since death or game over; drives the overlay fade and the 2-second lock before a
        /// tap can close the level.
        /// </summary>
        public float gameOverScreenTimer;
        public bool isPressToLeaveGameOverScreen;

        /// <summary>
        /// Same timing role as gameOverScreenTimer, counted once the player is in the goal.
        /// </summary>
        public float finnishScreenTimer;
        public bool isPressToLeaveFinnishScreen;

        int chunkCount;

        public bool isPlayerDeath;
        public bool isPlayerInGoal;
        public bool levelCanClosed;
        public bool isGameOver;
        public bool isFinnished;

        /// <summary>
        /// Highest reachable score; DrawUI compares score and lastHighScore against it.
        /// </summary>
        public int maxScore;
        /// <summary>
        /// Not set in this class; DrawUI reads it as the best earlier result for this level.
        /// </summary>
        public int lastHighScore;

        public DateTime debugTime;

        float scale;

        Rectangle drawScoreFrame;
        Vector2 drawScoreTextPos;

        Rectangle drawTimeFrame;
        Vector2 drawTimeTextPos;

        /// <summary>
        /// Fluid blocks whose tile is marked as a surface; filled at load and used each Update to
        /// pop bubble sprites.
        /// </summary>
        List<Block> fluidSurfaces = new List<Block>();

        public Level(int levelId)
        {
            // The UI frames below are laid out in unscaled units and multiplied by this factor.
            scale = Game1.screenScale;

            this.levelId = levelId;

            score = 0;
            // Placeholder size until a loader runs; enemies is not created here, so a load must
            // run before Update, Draw or addEnemies.
            worldHeight = 16;
            chunkWidth = 1;
            chunks = new List<Chunk>();

            player = new Player();
            
            tileMap = new TileMap();
            itemList = new ItemList();

            camera = new Camera();

            eventBlocks = new List<EventBlock>();

            seeWidth = Game1.screenWidth / Game1.screenScale;
            backgroundRect = new Rectangle(0, 0, (int)seeWidth, (int)(Game1.screenHeight / Game1.screenScale));

            tileSet = "default";
            needetTime = 0;

            sprites = new List<Sprite>();
            bubbleSprites = new List<Sprite>();

            // Frame positions are in unscaled units. Example with scale 2: the score frame sits at
            // (128, 32) and is 190 x 26 screen pixels, with its text 2 px right and 0.5 px down
            // from the frame corner.
            Vector2 framePosition = new Vector2(64, 16);
            drawScoreFrame = new Rectangle((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(95 * scale), (int)(13 * scale));
            drawScoreTextPos = new Vector2((framePosition.X + 1) * scale, (framePosition.Y + 0.25f) * scale);
            // Half the unscaled screen width, so after scaling the time frame starts at the
            // screen's horizontal middle, for example X = 640 on a 1280-wide screen.
            framePosition = new Vector2(Game1.screenWidth/scale/2, 16);
            drawTimeFrame = new Rectangle((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(65 * scale), (int)(13 * scale));
            drawTimeTextPos = new Vector2((framePosition.X + 1) * scale, (framePosition.Y + 0.25f) * scale);

            flags = new List<Flag>();
            collectedGameFlags = new List<Flag>();

            Gravity = 1;
        }

        public void setScore(float score)
        {
            this.score = score;
        }

        public void addSprite(Sprite sprite)
        {
            sprites.Add(sprite);
        }

        public void addSprites(List<Sprite> sprites)
        {
            foreach (Sprite sprite in sprites)
                this.sprites.Add(sprite);
        }

        public void addBubble(Sprite sprite)
        {
            bubbleSprites.Add(sprite);
        }

        /// <summary>
        /// Adds the ID only when checkFlag finds no match, so each ID appears at most once in
        /// flags.
        /// </summary>
        public void setFlag(string ID)
        {
            if (!checkFlag(ID))
            {
                flags.Add(new Flag(ID));
            }
        }

        /// <summary>
        /// Linear search by ID; cost grows with the number of flags set.
        /// </summary>
        public bool checkFlag(string ID)
        {
            if (flags.Find(x => x.ID == ID) != null)
            {
                return true;
            }
            return false;
        }

        public void setGameFlag(string ID)
        {
            if (!checkGameFlag(ID))
            {
                collectedGameFlags.Add(new Flag(ID));
            }
        }
        public bool checkGameFlag(string ID)
        {
            if (collectedGameFlags.Find(x => x.ID == ID) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes blocks at once rather than queuing them. Positions are compared after ToPoint
        /// truncation, and positions with no block are skipped. Example with chunkWidth 2: x = 7
        /// maps to chunk 3.
        /// </summary>
        public void deleteBehindBlocks(List<Vector2> blocksToDelete)
        {
            foreach (Vector2 blockPos in blocksToDelete)
            {
                int cId = (int)(blockPos.X / chunkWidth);
                Block block = chunks[cId].behindBlocks.Find(b => b.position.ToPoint() == blockPos.ToPoint());
                if(block != null)
                    chunks[cId].behindBlocks.Remove(block);
            }
        }

        /// <summary>
        /// Same immediate removal as deleteBehindBlocks, applied to the main layer.
        /// </summary>
        public void deleteMainBlocks(List<Vector2> blocksToDelete)
        {
            foreach (Vector2 blockPos in blocksToDelete)
            {
                int cId = (int)(blockPos.X / chunkWidth);
                Block block = chunks[cId].blocks.Find(b => b.position.ToPoint() == blockPos.ToPoint());
                if (block != null)
                    chunks[cId].blocks.Remove(block);
            }
        }

        /// <summary>
        /// Same immediate removal as deleteBehindBlocks, applied to the ahead layer.
        /// </summary>
        public void deleteAheadBlocks(List<Vector2> blocksToDelete)
        {
            foreach (Vector2 blockPos in blocksToDelete)
            {
                int cId = (int)(blockPos.X / chunkWidth);
                Block block = chunks[cId].aheadBlocks.Find(b => b.position.ToPoint() == blockPos.ToPoint());
                if (block != null)
                    chunks[cId].aheadBlocks.Remove(block);
            }
        }

        /// <summary>
        /// Outside loading, the change is queued on the chunk: an existing block in the same cell
        /// goes on behindBlocksToRemove and the new one on behindBlocksToAdd, so behindBlocks
        /// itself is not changed here. During loading, blocks are appended with no same-cell check.
        /// </summary>
        public void addBehindBlocks(List<Block> blocksToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    Block oldBlock = chunks[cId].behindBlocks.Find(b => b.position.ToPoint() == block.position.ToPoint());
                    if (oldBlock != null)
                        chunks[cId].behindBlocksToRemove.Add(oldBlock);
                    chunks[cId].behindBlocksToAdd.Add(block);
                }
            }
            else
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    chunks[cId].behindBlocks.Add(block);
                }
            }
        }

        public void addMainBlocks(List<Block> blocksToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    // Blocks whose chunk index lies past the last chunk are dropped here instead
                    // of indexing out of range.
                    if (cId < chunks.Count && chunks[cId] != null)
                    {
                        Block oldBlock = chunks[cId].blocks.Find(b => b.position.ToPoint() == block.position.ToPoint());
                        if (oldBlock != null)
                            chunks[cId].blocksToRemove.Add(oldBlock);
                        chunks[cId].blocksToAdd.Add(block);
                    }
                }
            }
            else
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    chunks[cId].blocks.Add(block);
                }
            }
        }

        public void addAheadBlocks(List<Block> blocksToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    Block oldBlock = chunks[cId].aheadBlocks.Find(b => b.position.ToPoint() == block.position.ToPoint());
                    if (oldBlock != null)
                        chunks[cId].aheadBlocksToRemove.Add(oldBlock);
                    chunks[cId].aheadBlocksToAdd.Add(block);
                }
            }
            else
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    chunks[cId].aheadBlocks.Add(block);
                }
            }
        }

        /// <summary>
        /// Unlike the block layers, fluids are replaced in the chunk list at once even outside
        /// loading: any fluid already in the cell is removed before the new one is added.
        /// </summary>
        public void addFluidBlocks(List<Block> blocksToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    Block oldBlock = chunks[cId].fluidBlocks.Find(b => b.position.ToPoint() == block.position.ToPoint());
                    if (oldBlock != null)
                        chunks[cId].fluidBlocks.Remove(oldBlock);
                    chunks[cId].fluidBlocks.Add(block);
                }
            }
            else
            {
                foreach (Block block in blocksToAdd)
                {
                    int cId = (int)(block.position.X / chunkWidth);
                    chunks[cId].fluidBlocks.Add(block);
                }
            }
        }

        /// <summary>
        /// Both branches do the same thing. An event block goes to the level list when any of its
        /// positions maps to another chunk than its first position. Otherwise it goes into that
        /// chunk. Example with chunkWidth 2: positions at x 3 and 4 map to chunks 1 and 2, so the
        /// block is kept at level scope. positions must hold at least one entry.
        /// </summary>
        public void addEventBlocks(List<EventBlock> eventBlocksToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (EventBlock eventBlock in eventBlocksToAdd)
                {
                    int cId = (int)(eventBlock.positions[0].X / chunkWidth);
                    bool spansChunks = false;
                    foreach (Vector2 pos in eventBlock.positions)
                    {
                        if (cId != (int)(pos.X / chunkWidth))
                        {
                            spansChunks = true;
                        }
                    }

                    if (spansChunks)
                    {
                        eventBlocks.Add(eventBlock);
                    }
                    else
                        chunks[cId].eventBlocks.Add(eventBlock);
                }
            }
            else
            {
                foreach (EventBlock eventBlock in eventBlocksToAdd)
                {
                    int cId = (int)(eventBlock.positions[0].X / chunkWidth);
                    bool spansChunks = false;
                    foreach (Vector2 pos in eventBlock.positions)
                    {
                        if (cId != (int)(pos.X / chunkWidth))
                        {
                            spansChunks = true;
                        }
                    }

                    if (spansChunks)
                    {
                        eventBlocks.Add(eventBlock);
                    }
                    else
                        chunks[cId].eventBlocks.Add(eventBlock);
                }
            }
        }

        /// <summary>
        /// Outside loading, an item already in the same cell is removed at once and the new item is
        /// appended.
        /// </summary>
        public void addItems(List<Item> itemsToAdd)
        {
            if (!isLoadLevel)
            {
                foreach (Item item in itemsToAdd)
                {
                    int cId = (int)(item.position.X / chunkWidth);
                    Item oldItem = chunks[cId].items.Find(b => b.position.ToPoint() == item.position.ToPoint());
                    if (oldItem != null)
                        chunks[cId].items.Remove(oldItem);
                    chunks[cId].items.Add(item);
                }
            }
            else
            {
                foreach (Item item in itemsToAdd)
                {
                    int cId = (int)(item.position.X / chunkWidth);
                    chunks[cId].items.Add(item);
                }
            }
        }

        public void addEnemies(List<Enemy> enemiesToAdd)
        {
            foreach (Enemy enemy in enemiesToAdd)
            {
                // Each enemy is cloned, so the level's enemies do not share state with the list
                // passed in. enemies must already exist, which means a load has run first. The
                // list is replaced, not changed, so a loop over it (Level.Update, Player) that
                // fired this event goes on over the old one.
                Enemy e = enemy.Clone();
                this.enemies = new List<Enemy>(this.enemies) { e };
            }
        }

        /// <summary>
        /// Reads the flat format: entries 0 and 1 hold width and height, followed by five cell
        /// layers (behind, main, ahead, fluid, items), each worldWidth * worldHeight entries long.
        /// After the layers come the start position, event-block pairs, enemy records, tile set,
        /// day time and two music track names.
        /// </summary>
        public void loadLevel(string levelName)
        {
            MyLevel l = LevelLoader.loadLevel(levelName);
            string[] level = l.getWorldIds();

            worldWidth = int.Parse(level[0]);
            worldHeight = int.Parse(level[1]);

            // chunkWidth becomes 2 for worlds wider than tall and over 60 columns, and 3 when over
            // 180 columns. Example: 200 x 16 gives 3.
            chunkWidth = 1;

            if (worldWidth > worldHeight)
            {
                if (worldWidth > 60)
                {
                    chunkWidth++;
                }
                if (worldWidth > 180)
                {
                    chunkWidth++;
                }
            }

            chunks.Clear();
            enemies = new List<Enemy>();

            int cellsPerChunk = worldHeight * chunkWidth;
            int cellsPerLayer = worldWidth * worldHeight;

            // One chunk more than the full chunks, and the last chunk takes the leftover columns.
            // Example: width 200 and chunkWidth 3 give 67 chunks, the last 200 - 66 * 3 = 2 wide.
            // Width 120 and chunkWidth 2 give a last chunk 0 wide.
            chunkCount = (worldWidth / chunkWidth + 1);
            for (int c = 0; c < chunkCount; c++)
            {
                int cw = chunkWidth;
                if (c == chunkCount - 1)
                {
                    cw = worldWidth - ((chunkCount - 1) * chunkWidth);
                }

                Chunk chunk = new Chunk(c, c * chunkWidth, cw, worldHeight);

                List<Block> blocks = new List<Block>();
                List<Block> behindBlocks = new List<Block>();
                List<Block> aheadBlocks = new List<Block>();
                List<Block> fluidBlocks = new List<Block>();
                List<Item> items = new List<Item>();

                for (int w = 0; w < cw; w++)
                {
                    for (int h = 0; h < worldHeight; h++)
                    {
                        // Cells are stored column by column, worldHeight entries per column, after
                        // the 2 header entries. Example with height 16, chunkWidth 2, c = 1, w =
                        // 1, h = 3: 2 + 3 + 16 + 32 = 53, which is column 3, row 3 of the behind
                        // layer. An id of 0 means an empty cell.
                        int bId = int.Parse(level[2 + h + (w * worldHeight) + (c * cellsPerChunk)]);
                        if (bId != 0)
                        {
                            behindBlocks.Add(new Block(new Vector2(w + c * chunkWidth, h), bId));
                        }
                    }
                }

                for (int w = 0; w < cw; w++)
                {
                    for (int h = 0; h < worldHeight; h++)
                    {
                        // Same index, shifted by one whole layer to reach the main blocks.
                        int bId = int.Parse(level[2 + h + (w * worldHeight) + (c * cellsPerChunk) + (cellsPerLayer*1)]);
                        if (bId != 0)
                        {
                            blocks.Add(new Block(new Vector2(w + c * chunkWidth, h), bId));
                        }
                    }
                }

                for (int w = 0; w < cw; w++)
                {
                    for (int h = 0; h < worldHeight; h++)
                    {
                        int bId = int.Parse(level[2 + h + (w * worldHeight) + (c * cellsPerChunk) + (cellsPerLayer*2)]);
                        if (bId != 0)
                        {
                            aheadBlocks.Add(new Block(new Vector2(w + c * chunkWidth, h), bId));
                        }
                    }
                }

                for (int w = 0; w < cw; w++)
                {
                    for (int h = 0; h < worldHeight; h++)
                    {
                        int bId = int.Parse(level[2 + h + (w * worldHeight) + (c * cellsPerChunk) + (cellsPerLayer*3)]);
                        if (bId != 0)
                        {
                            fluidBlocks.Add(new Block(new Vector2(w + c * chunkWidth, h), bId));
                        }
                    }
                }

                for (int w = 0; w < cw; w++)
                {
                    for (int h = 0; h < worldHeight; h++)
                    {
                        // The fifth layer holds item ids, not tile ids.
                        int iId = int.Parse(level[2 + h + (w * worldHeight) + (c * cellsPerChunk) + (cellsPerLayer*4)]);
                        if (iId != 0)
                        {
                            items.Add(new Item(new Vector2(w + c * chunkWidth, h), iId));
                        }
                    }
                }

                chunk.setBlocks(blocks);
                chunk.setBehindBlocks(behindBlocks);
                chunk.setAheadBlocks(aheadBlocks);
                chunk.setFluidBlocks(fluidBlocks);
                chunk.setItems(items);
                chunk.setEventBlocks(new List<EventBlock>());
                chunks.Add(chunk);
            }

            //Levelexport (this number (5) == "|EVENTBLOCK|" type number
            int layerEntries = 5 * cellsPerLayer;
            playerStart = new Vector2(int.Parse(level[2 + layerEntries]), int.Parse(level[2 + layerEntries + 1]));
            player.setStartPosition(playerStart);
            int eventBlocksCount = int.Parse(level[2 + layerEntries + 2]);
            for (int i = 0; i < eventBlocksCount; i++)
            {
                new EventBlock(new Vector2(int.Parse(level[2 + layerEntries + 2 + (i + 1) * 2 - 1]), int.Parse(level[2 + layerEntries + 2 + (i + 1) * 2])), 0);
            }

            // The enemy count comes after the start position (2 entries), the event-block count (1
            // entry) and 2 entries per event block. Example with 3 event blocks: index
            // 2 + layerEntries + 2 + 6 + 1 = layerEntries + 11.
            int ei = 2 + layerEntries + 2 + 2 * eventBlocksCount + 1;
            int enemiesCount = int.Parse(level[ei]);
            ei++;
            // Each enemy record takes five entries: id, x, y, look direction, and a tagged string
            // whose "Events" / "Event" elements become the death events.
            for (int i = 0; i < enemiesCount; i++)
            {
                int enemyId = int.Parse(level[ei]);
                ei++;
                int enemyPosX = int.Parse(level[ei]);
                ei++;
                int enemyPosY = int.Parse(level[ei]);
                ei++;
                string enemyLookDir = level[ei];
                ei++;
                string[] deathEventStrings = Event.getValuesOfParameter("Event", Event.getValueOfParameter("Events", level[ei]));
                ei++;

                List<Event> deathEvent = new List<Event>();
                foreach(string eventString in deathEventStrings)
                    deathEvent.Add(new Event(eventString));

                enemies.Add(new Enemy(enemyId, new Vector2(enemyPosX, enemyPosY), enemyLookDir, deathEvent));
            }
            // After the enemy records, ei points at the tile set name, then the day time, then the
            // two music tracks read below.
            tileSet = level[ei];
            ei++;
            dayTime = level[ei];
            ei++;

            // Runs after every chunk exists. maxScore adds the effect value of each item whose
            // effect type contains "get money", and fluidSurfaces collects fluid blocks whose tile
            // is a surface.
            foreach (Chunk chunk in chunks)
            {
                foreach (Item item in chunk.items)
                {
                    if (itemList.getItem(item.itemId).effectType.Contains("get money"))
                    {
                        maxScore += int.Parse(itemList.getItem(item.itemId).effectValue);
                    }
                }
                foreach (Block fluid in chunk.fluidBlocks)
                {
                    if (tileMap.getTile(fluid.tileId).isFluidSurface)
                    {
                        fluidSurfaces.Add(fluid);
                    }
                }
            }

            AudioHandler.setLevelTrack(level[ei]);
            ei++;
            AudioHandler.setLevelTrackUnderWater(level[ei]);
            ei++;
        }

        /// <summary>
        /// Reads the tagged format. isLoadLevel is set first so the add methods below append
        /// directly instead of queuing replacements, and it is cleared at the end.
        /// </summary>
        public void loadLevelNew(string levelName, Game1 game)
        {
            isLoadLevel = true;

            MyLevel level = LevelLoader.loadLevel(levelName);

            worldWidth = int.Parse(level.getValueOfParameter("Width"));
            worldHeight = int.Parse(level.getValueOfParameter("Height"));

            tileSet = level.getValueOfParameter("TileSet");
            dayTime = level.getValueOfParameter("DayTime");
            maxScore = int.Parse(level.getValueOfParameter("MaxScore"));

            // Any day time other than "day" selects a suffixed tile set, for example "default"
            // with "night" loads "default_night".
            if (dayTime == "day")
            {
                tileMap.setTileSet(game.GraphicsDevice, tileSet);
            }
            else
            {
                tileMap.setTileSet(game.GraphicsDevice, tileSet + "_" + dayTime);
            }

            playerStart = new Vector2(int.Parse(level.getValueOfParameter("StartPositionX")), int.Parse(level.getValueOfParameter("StartPositionY")));
            player.setStartPosition(playerStart);

            AudioHandler.setLevelTrack(level.getValueOfParameter("Theme"));
            AudioHandler.setLevelTrackUnderWater(level.getValueOfParameter("WaterTheme"));

            // The level data writes a decimal point, whatever the device's culture.
            Gravity = float.Parse(level.getValueOfParameter("Gravity"), CultureInfo.InvariantCulture);

            // All chunks are created empty before any content is read, because the add methods
            // index chunks by column.
            chunks.Clear();


            chunkWidth = 1;
            if (worldWidth > worldHeight)
            {
                if (worldWidth > 60)
                {
                    chunkWidth++;
                }
                if (worldWidth > 180)
                {
                    chunkWidth++;
                }
            }

            chunkCount = (worldWidth / chunkWidth + 1);

            for (int c = 0; c < chunkCount; c++)
            {
                int cw = chunkWidth;
                if (c == chunkCount - 1)
                {
                    cw = worldWidth - ((chunkCount - 1) * chunkWidth);
                }

                Chunk chunk = new Chunk(c, c * chunkWidth, cw, worldHeight);

                chunks.Add(chunk);
            }

            // Each "B" element is "id;x;y", with coordinates parsed as invariant-culture floats.
            // For example "5;12;3" becomes tile 5 at (12, 3).
            string[] behindBlocksString = getValuesOfParameter("B", level.getValueOfParameter("BehindBlocks"));
            List<Block> blocks = new List<Block>();
            foreach(string b in behindBlocksString)
            {
                string[] binfo = b.Split(';');
                Vector2 v = new Vector2(float.Parse(binfo[1], CultureInfo.InvariantCulture), float.Parse(binfo[2], CultureInfo.InvariantCulture));
                blocks.Add(new Block(v, int.Parse(binfo[0])));
            }
            addBehindBlocks(blocks);

            string[] mainBlocksString = getValuesOfParameter("B", level.getValueOfParameter("MainBlocks"));
            // The blocks list is reused for each layer. This works because the add methods
            // copy its elements into the chunks during loading instead of keeping the list itself.
            blocks.Clear();
            foreach (string b in mainBlocksString)
            {
                string[] binfo = b.Split(';');
                Vector2 v = new Vector2(float.Parse(binfo[1], CultureInfo.InvariantCulture), float.Parse(binfo[2], CultureInfo.InvariantCulture));
                blocks.Add(new Block(v, int.Parse(binfo[0])));
            }
            addMainBlocks(blocks);

            string[] aheadBlocksString = getValuesOfParameter("B", level.getValueOfParameter("AheadBlocks"));
            blocks.Clear();
            foreach (string b in aheadBlocksString)
            {
                string[] binfo = b.Split(';');
                Vector2 v = new Vector2(float.Parse(binfo[1], CultureInfo.InvariantCulture), float.Parse(binfo[2], CultureInfo.InvariantCulture));
                blocks.Add(new Block(v, int.Parse(binfo[0])));
            }
            addAheadBlocks(blocks);

            string[] fluidBlocksString = getValuesOfParameter("B", level.getValueOfParameter("FluidBlocks"));
            blocks.Clear();
            foreach (string b in fluidBlocksString)
            {
                string[] binfo = b.Split(';');
                Vector2 v = new Vector2(float.Parse(binfo[1], CultureInfo.InvariantCulture), float.Parse(binfo[2], CultureInfo.InvariantCulture));
                blocks.Add(new Block(v, int.Parse(binfo[0])));
            }
            addFluidBlocks(blocks);

            // Each "EventBlock" element is handed whole to the EventBlock constructor;
            // addEventBlocks then decides whether it goes to a chunk or to the level list.
            string[] eventBlocksString = getValuesOfParameter("EventBlock", level.getValueOfParameter("EventBlocks"));
            List<EventBlock> eventBlocks = new List<EventBlock>();
            foreach (String el in eventBlocksString)
            {
                eventBlocks.Add(new EventBlock(el));
            }
            addEventBlocks(eventBlocks);

            string[] itemsString = getValuesOfParameter("I", level.getValueOfParameter("Items"));
            List<Item> items = new List<Item>();
            foreach (string it in itemsString)
            {
                string[] iinfo = it.Split(';');
                Vector2 v = new Vector2(float.Parse(iinfo[1], CultureInfo.InvariantCulture), float.Parse(iinfo[2], CultureInfo.InvariantCulture));
                items.Add(new Item(v, int.Parse(iinfo[0])));
            }
            addItems(items);

            // Each "Enemy" element carries ID, X, Y, LookTo and a DeathEvents list of DeathEvent
            // elements, all read with getValueOfParameter, which requires each tag to be present.
            enemies = new List<Enemy>();
            string[] enemiesString = getValuesOfParameter("Enemy", level.getValueOfParameter("Enemies"));
            foreach (string e in enemiesString)
            {
                Vector2 pos = new Vector2(float.Parse(getValueOfParameter("X", e), CultureInfo.InvariantCulture), float.Parse(getValueOfParameter("Y", e), CultureInfo.InvariantCulture));
                string[] deathEventsString = getValuesOfParameter("DeathEvent", getValueOfParameter("DeathEvents", e));
                List<Event> deathEvents = new List<Event>();
                foreach (string de in deathEventsString)
                {
                    deathEvents.Add(new Event(de));
                }
                enemies.Add(new Enemy(int.Parse(getValueOfParameter("ID", e)),
                    pos,
                    getValueOfParameter("LookTo", e),
                    deathEvents));
            }

            // Must run after addFluidBlocks and after setTileSet, because isFluidSurface is looked
            // up in the loaded tile set.
            foreach (Chunk chunk in chunks)
            {
                foreach (Block fluid in chunk.fluidBlocks)
                {
                    if (tileMap.getTile(fluid.tileId).isFluidSurface)
                    {
                        fluidSurfaces.Add(fluid);
                    }
                }
            }

            isLoadLevel = false;
        }

        /// <summary>
        /// Order matters: the player moves first, then level-scope event blocks, enemies and chunks
        /// react, the camera follows the updated player position, the end-screen timers advance,
        /// and sprites update last.
        /// </summary>
        public void Update(GameTime gameTime, TouchCollection tc)
        {
            tileMap.Update(gameTime);
            AudioHandler.updateLevelMusicVolume(gameTime, player.isInFluid);

            // Wall-clock time of the latest Update, separate from game time.
            debugTime = DateTime.Now;

            // Time and player input stop once the player has died, the game is over or the goal is
            // reached; the world keeps updating behind the end screens.
            if (!player.isInGoal && !player.isDeath && !isGameOver)
            {
                needetTime += gameTime.ElapsedGameTime.TotalSeconds;
                player.Update(gameTime, tc, this);
            }
            foreach (EventBlock eventBlock in eventBlocks)
            {
                eventBlock.Update(gameTime, this);
            }

            List<Enemy> enemiesToDelete = new List<Enemy>();
            // Only enemies closer than 768 units to the player are updated, but every enemy is
            // checked for deletion. Removal happens after the loop, so the list is not changed
            // while it is being enumerated.
            foreach (Enemy enemy in enemies)
            {
                if (enemy.enemy.getDistanceTo(player.position) < 768)
                {
                    enemy.Update(gameTime, this);
                }
                
                if (enemy.enemy.canDeleted)
                {
                    enemiesToDelete.Add(enemy);
                }
            }
            foreach (Enemy e in enemiesToDelete)
                enemies.Remove(e);

            // Every chunk is updated, not just the visible ones.
            foreach (Chunk chunk in chunks)
            {
                chunk.Update(gameTime, this);
            }

            camera.Update(player.position, worldHeight, worldWidth);

            // Death and game over share one timer. After more than 2 seconds, a Pressed touch arms
            // the exit and a later Released touch sets levelCanClosed, so a touch already held at
            // the moment of death cannot close the level by itself.
            if (player.isDeath || isGameOver)
            {
                gameOverScreenTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (!AudioHandler.fadeOut)
                    AudioHandler.fadeOut = true;

                if (gameOverScreenTimer > 2)
                {
                    foreach (TouchLocation touch in tc)
                    {
                        if (touch.State == TouchLocationState.Pressed)
                        {
                            isPressToLeaveGameOverScreen = true;
                        }
                        if (isPressToLeaveGameOverScreen && touch.State == TouchLocationState.Released)
                        {
                            levelCanClosed = true;
                        }
                    }
                }
            }
            // Same press-then-release rule as the game-over screen, but it sets isFinnished.
            if (player.isInGoal)
            {
                finnishScreenTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (!AudioHandler.fadeOut)
                    AudioHandler.fadeOut = true;

                if (finnishScreenTimer > 2)
                {
                    foreach (TouchLocation touch in tc)
                    {
                        if (touch.State == TouchLocationState.Pressed)
                        {
                            isPressToLeaveFinnishScreen = true;
                        }
                        if (isPressToLeaveFinnishScreen && touch.State == TouchLocationState.Released)
                        {
                            isFinnished = true;
                        }
                    }
                }
            }

            // Sprites are collected and removed after the loop instead of during enumeration.
            List<Sprite> spsToDelete = new List<Sprite>();
            foreach (Sprite sprite in sprites)
            {
                sprite.Update(gameTime);
                if (sprite.canRemove)
                    spsToDelete.Add(sprite);
            }
            foreach (Sprite s in spsToDelete)
                sprites.Remove(s);

            spsToDelete.Clear();
            // A bubble is also removed when it overlaps a fluid-surface block and its top is less
            // than 4 px below that block's top. Example: surface top 320 and bubble top 322 means
            // removed, 330 means kept. A bubble may be queued twice, but removing an already
            // removed sprite from a List does nothing.
            foreach (Sprite sprite in bubbleSprites)
            {
                sprite.Update(gameTime);
                if (sprite.canRemove)
                    spsToDelete.Add(sprite);
                foreach (Block b in fluidSurfaces)
                {
                    if (b.hitBox.Intersects(sprite.getHitbox()) && sprite.getHitbox().Y < b.hitBox.Y + 4)
                    {
                        spsToDelete.Add(sprite);
                        break;
                    }
                }
            }
            foreach (Sprite s in spsToDelete)
                bubbleSprites.Remove(s);
        }

        /// <summary>
        /// Paints back to front: background, behind blocks, items, player, enemies, fluid in front
        /// of the player, bubbles, ahead blocks, the player's over-ahead part, and finally sprites.
        /// Chunks and enemies outside the camera are skipped, while sprites are drawn unculled.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            Rectangle bg = backgroundRect;
            // The background moves at a tenth of the camera speed, and its Y offset is clamped at
            // 0. Example: camera (500, -30) gives a source offset of (50, 0).
            bg.X = (int)(camera.cameraPosition.X / 10);
            int bgy = (int)(camera.cameraPosition.Y / 10);
            if (bgy < 0)
                bgy = 0;
            bg.Y = bgy;

            // Only the "default" tile set (day or night) and "cyber_map" draw a background; any
            // other tile set or day time leaves it undrawn.
            if (tileSet == "default")
            {
                if(dayTime == "day")
                    sb.Draw(MyTextures.background01, new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight), bg, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
                else if (dayTime == "night")
                    sb.Draw(MyTextures.background01Night, new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight), bg, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            }
            else if (tileSet == "cyber_map")
            {
                sb.Draw(MyTextures.blackScreen, new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight), MyTextures.blackScreen.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            }

            //Behind Blocks
            foreach (Chunk chunk in chunks)
            {
                if (camera.Intersects(chunk.regionRectangle))
                {
                    chunk.DrawBehind(sb, camera, tileMap);
                }
            }

            //Items
            foreach (Chunk chunk in chunks)
            {
                if (camera.Intersects(chunk.regionRectangle))
                {
                    chunk.DrawItems(sb, camera, itemList);
                }
            }

            //Player
            player.Draw(sb, camera.cameraPosition);

            foreach (Enemy enemy in enemies)
            {
                if (camera.Intersects(enemy.enemy.getHitBox()))
                {
                    enemy.Draw(sb, camera.cameraPosition);
                }
            }

            //Fluid ahead of player
            foreach (Chunk chunk in chunks)
            {
                if (camera.Intersects(chunk.regionRectangle))
                {
                    chunk.DrawFluidAheadPlayer(sb, camera, tileMap);
                }
            }

            //Bubble Sprites
            foreach (Sprite sprite in bubbleSprites)
            {
                sprite.Draw(sb, camera);
            }

            //AheadBlocks
            foreach (Chunk chunk in chunks)
            {
                if (camera.Intersects(chunk.regionRectangle))
                {
                    chunk.DrawAhead(sb, camera, tileMap);
                }
            }

            player.DrawOverAhead(sb, camera.cameraPosition);

            //Sprites
            foreach (Sprite sprite in sprites)
            {
                sprite.Draw(sb, camera);
            }
        }

        /// <summary>
        /// The score line has four cases. With score at or below lastHighScore, it shows "score /
        /// high", with " ?" added unless high equals maxScore. A score above the high score but
        /// below max shows "New Score!", and anything else shows "MAX". Example: max 500, high 300,
        /// score 120 gives "120 / 300 ?".
        /// </summary>
        public void DrawUI(SpriteBatch sb)
        {
            sb.Draw(MyTextures.blackFrame, drawScoreFrame, MyTextures.blackFrame.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            if (score <= lastHighScore)
            {
                if(lastHighScore == maxScore)
                    sb.DrawString(MyTextures.MainFont, score.ToString("#,##0.") + " / " + lastHighScore.ToString("#,##0"), drawScoreTextPos, Color.Wheat, 0, Vector2.Zero, 0.125f * scale, SpriteEffects.None, 0);
                else
                    sb.DrawString(MyTextures.MainFont, score.ToString("#,##0.") + " / " + lastHighScore.ToString("#,##0") + " ?", drawScoreTextPos, Color.Wheat, 0, Vector2.Zero, 0.125f * scale, SpriteEffects.None, 0);
            }
            else if (score < maxScore)
                sb.DrawString(MyTextures.MainFont, score.ToString("#,##0.") + " / New Score!", drawScoreTextPos, Color.Wheat, 0, Vector2.Zero, 0.125f * scale, SpriteEffects.None, 0);
            else
                sb.DrawString(MyTextures.MainFont, score.ToString("#,##0.") + " / MAX", drawScoreTextPos, Color.Wheat, 0, Vector2.Zero, 0.125f * scale, SpriteEffects.None, 0);

            sb.Draw(MyTextures.blackFrameShort, drawTimeFrame, MyTextures.blackFrameShort.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            sb.DrawString(MyTextures.MainFont, Helper.doubleToTime(needetTime), drawTimeTextPos, Color.Wheat, 0, Vector2.Zero, 0.125f * scale, SpriteEffects.None, 0);

            player.DrawUI(sb);

            // The overlays fade in over the first second, with alpha equal to the timer value; for
            // example 0.4 s gives 40% opacity, and alpha stays 1 after that.
            if (player.isDeath || isGameOver)
            {
                float alpha = 1;
                if (gameOverScreenTimer < 1)
                    alpha = gameOverScreenTimer;
                sb.Draw(MyTextures.gameOverScreen, new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight), MyTextures.gameOverScreen.Bounds, Color.White * alpha, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            }
            if (player.isInGoal)
            {
                float alpha = 1;
                if (finnishScreenTimer < 1)
                    alpha = finnishScreenTimer;
                sb.Draw(MyTextures.gameFinnishScreen, new Rectangle(0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight), MyTextures.gameFinnishScreen.Bounds, Color.Gray * alpha, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            }
        }

        public static string getValueOfParameter(string parameter, string parameters)
        {
            string[] values = parameters.Split(new string[] { "<" + parameter + ">" }, StringSplitOptions.None);
            string[] values2 = values[1].Split(new string[] { "</" + parameter + ">" }, StringSplitOptions.None);
            return values2[0];
        }

        /// <summary>
        /// Splits a run of adjacent same-named elements on the "&lt;/p&gt;&lt;p&gt;" boundary, then
        /// strips the outer opening and closing tags. Example:
        /// "&lt;B&gt;1;0;2&lt;/B&gt;&lt;B&gt;3;1;2&lt;/B&gt;" gives "1;0;2" and "3;1;2". Anything
        /// between elements, such as whitespace, keeps them joined. Empty input gives an empty
        /// array.
        /// </summary>
        public static string[] getValuesOfParameter(string parameter, string parameters)
        {
            string[] values = parameters.Split(new string[] { "</" + parameter + "><" + parameter + ">" }, StringSplitOptions.None);
            values[0] = values[0].Replace("<" + parameter + ">", "");
            values[values.Length - 1] = values[values.Length - 1].Replace("</" + parameter + ">", "");
            if (values.Length == 1 && values[0] == "")
            {
                return new string[0];
            }
            return values;
        }
    }
}
