using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    /// <summary>
    /// An enemy kind, and as a copy of it one live enemy. position is in world pixels at the
    /// bottom centre (the feet), like the player's; rect holds the size. The top quarter of the
    /// body is where a stomp hits it, the rest of the body hurts the player.
    /// </summary>
    public class MyEnemy
    {
        public int id { get; private set; }
        public Texture2D textureLeft { get; private set; }
        public Texture2D textureRight { get; private set; }
        public Rectangle rect { get; private set; }
        /// <summary>Pixels per second.</summary>
        public float speed { get; private set; }
        /// <summary>How many stomps it takes.</summary>
        public int lifes { get; private set; }
        public bool isSwimming { get; private set; }

        public Vector2 position { get; private set; }
        public string lookTo { get; private set; }
        public bool isAlive { get; private set; }
        public bool canDeleted { get; private set; }

        float fallSpeed = 0;
        float deathTime = 0;
        /// <summary>A stomp is counted once, even when several chunks report the same contact.</summary>
        float hitCooldown = 0;

        const float gravity = 900f;
        const float maxFallSpeed = 600f;

        public MyEnemy(int id, Texture2D textureLeft, Texture2D textureRight, Rectangle rect, float speed, int lifes, bool isSwimming)
        {
            this.id = id;
            this.textureLeft = textureLeft;
            this.textureRight = textureRight;
            this.rect = rect;
            this.speed = speed;
            this.lifes = lifes;
            this.isSwimming = isSwimming;
            isAlive = true;
            lookTo = "left";
        }

        /// <summary>
        /// A live copy of this kind at a position, looking "left" or "right".
        /// </summary>
        public MyEnemy Clone(Vector2 position, string lookTo)
        {
            MyEnemy e = new MyEnemy(id, textureLeft, textureRight, rect, speed, lifes, isSwimming);
            e.position = position;
            e.lookTo = lookTo;
            return e;
        }

        public Rectangle getHitBox()
        {
            return new Rectangle((int)(position.X - rect.Width / 2), (int)(position.Y - rect.Height), rect.Width, rect.Height);
        }

        public bool IntersectsGetDmgHitbox(Rectangle rectangle)
        {
            Rectangle box = getHitBox();
            box.Height = rect.Height / 4;
            return box.Intersects(rectangle);
        }

        public bool IntersectsDealDmgHitbox(Rectangle rectangle)
        {
            Rectangle box = getHitBox();
            box.Y += rect.Height / 4;
            box.Height -= rect.Height / 4;
            return box.Intersects(rectangle);
        }

        public float getDistanceTo(Vector2 point)
        {
            return (position - point).Length();
        }

        public void hit()
        {
            if (!isAlive || hitCooldown > 0)
            {
                return;
            }
            lifes--;
            hitCooldown = 0.3f;
            if (lifes <= 0)
            {
                isAlive = false;
            }
        }

        /// <summary>
        /// Walkers fall onto top-collide blocks and walk, turning at a wall or a ledge. Swimmers
        /// swim to and fro and turn where the water ends. A dead enemy can be deleted after half
        /// a second.
        /// </summary>
        public void Update(GameTime gameTime, Level level)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!isAlive)
            {
                deathTime += dt;
                if (deathTime > 0.5f)
                {
                    canDeleted = true;
                }
                return;
            }
            if (hitCooldown > 0)
            {
                hitCooldown -= dt;
            }

            float direction = lookTo == "right" ? 1 : -1;
            Vector2 next = position + new Vector2(direction * speed * dt, 0);
            // The point just ahead of the body, at half its height.
            Vector2 front = new Vector2(next.X + direction * rect.Width / 2, position.Y - rect.Height / 2);

            if (isSwimming)
            {
                if (findBlock(level, front, true) == null)
                {
                    turn();
                }
                else
                {
                    position = next;
                }
                return;
            }

            fallSpeed = Math.Min(fallSpeed + gravity * level.Gravity * dt, maxFallSpeed);
            float newY = position.Y + fallSpeed * dt;
            Block ground = findBlock(level, new Vector2(position.X, newY), false);
            if (ground != null && level.tileMap.getTile(ground.tileId).isCollideTop && position.Y <= ground.hitBox.Y + 1)
            {
                position = new Vector2(position.X, ground.hitBox.Y);
                fallSpeed = 0;

                Block wall = findBlock(level, front, false);
                bool isWall = wall != null && (direction > 0 ? level.tileMap.getTile(wall.tileId).isCollideLeft : level.tileMap.getTile(wall.tileId).isCollideRight);
                Block floor = findBlock(level, new Vector2(front.X, position.Y + 1), false);
                bool isLedge = floor == null || !level.tileMap.getTile(floor.tileId).isCollideTop;
                if (isWall || isLedge)
                {
                    turn();
                }
                else
                {
                    position = new Vector2(next.X, position.Y);
                }
            }
            else
            {
                position = new Vector2(position.X, newY);
                if (position.Y > level.worldHeight * 32 + rect.Height)
                {
                    isAlive = false;
                }
            }
        }

        void turn()
        {
            lookTo = lookTo == "right" ? "left" : "right";
        }

        /// <summary>
        /// The block of the main, behind or ahead layer (or the fluid layer) at a world point.
        /// </summary>
        static Block findBlock(Level level, Vector2 point, bool isFluid)
        {
            int chunkId = (int)(point.X / (32 * level.chunkWidth));
            if (point.X < 0 || chunkId >= level.chunks.Count)
            {
                return null;
            }
            Chunk chunk = level.chunks[chunkId];
            Point p = point.ToPoint();
            if (isFluid)
            {
                return chunk.fluidBlocks.Find(b => b.hitBox.Contains(p));
            }
            Block block = chunk.blocks.Find(b => b.hitBox.Contains(p));
            if (block == null)
            {
                block = chunk.behindBlocks.Find(b => b.hitBox.Contains(p) && level.tileMap.getTile(b.tileId).isCollideTop);
            }
            if (block == null)
            {
                block = chunk.aheadBlocks.Find(b => b.hitBox.Contains(p) && level.tileMap.getTile(b.tileId).isCollideTop);
            }
            return block;
        }

        public void Draw(SpriteBatch sb, Vector2 cameraPosition)
        {
            float scale = Game1.screenScale;
            Rectangle box = getHitBox();
            Rectangle drawRect = new Rectangle((int)((box.X - cameraPosition.X) * scale), (int)((box.Y - cameraPosition.Y) * scale), (int)(box.Width * scale), (int)(box.Height * scale));
            Texture2D texture = lookTo == "right" ? textureRight : textureLeft;
            Color color = isAlive ? Color.White : Color.Red * (1 - deathTime * 2);
            sb.Draw(texture, drawRect, texture.Bounds, color, 0, Vector2.Zero, SpriteEffects.None, 0);
        }
    }
}
