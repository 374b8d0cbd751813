using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    /// <summary>
    /// An enemy as a level file places it: its kind, start tile, direction and the events that
    /// fire once when it dies. enemy is its live body in the level.
    /// </summary>
    public class Enemy
    {
        public int id { get; private set; }
        public Vector2 startPosition { get; private set; }
        public string lookTo { get; private set; }
        public List<Event> deathEvents { get; private set; }
        public MyEnemy enemy { get; private set; }

        bool isDeathEventsTriggered = false;

        /// <summary>
        /// position is in tiles. Like Player.setStartPosition, the body is placed at the tile
        /// centre in pixels, and falls from there.
        /// </summary>
        public Enemy(int id, Vector2 position, string lookTo, List<Event> deathEvents)
        {
            this.id = id;
            this.startPosition = position;
            this.lookTo = lookTo;
            this.deathEvents = deathEvents;
            enemy = MyEnemies.getEnemy(id).Clone(new Vector2((position.X * 32) + 16, (position.Y * 32) + 16), lookTo);
        }

        public Enemy Clone()
        {
            return new Enemy(id, startPosition, lookTo, deathEvents);
        }

        public void Update(GameTime gameTime, Level level)
        {
            enemy.Update(gameTime, level);

            if (!enemy.isAlive && !isDeathEventsTriggered)
            {
                isDeathEventsTriggered = true;
                foreach (Event deathEvent in deathEvents)
                {
                    deathEvent.triggerEventWithDelay(level);
                }
            }
        }

        public void Draw(SpriteBatch sb, Vector2 cameraPosition)
        {
            enemy.Draw(sb, cameraPosition);
        }
    }
}
