/*
 * Builds a game event from tag-delimited text, where each value sits between opening and closing
 * tags named EventType, Percentage, Delay and so on, and later applies it to a Level. The
 * constructor reads the type, chance and delay, then parses only the payload that type needs,
 * leaving the other payload fields null. Enemy death events are parsed recursively into nested
 * Event objects. triggerEventWithDelay either runs triggerEvent at once or schedules it on a
 * delayed task. triggerEvent rolls the chance and then dispatches to the matching Level or Player
 * call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;

namespace MoneyRunner
{
    public class Event
    {
        public EventType eventType { get; private set; }
        /// <summary>
        /// Chance in percent; triggerEvent compares it against Helper.getDoubleRandom(0, 100).
        /// </summary>
        public float percentage { get; private set; }
        /// <summary>
        /// Seconds to wait in triggerEventWithDelay, converted there to whole milliseconds.
        /// </summary>
        public float delay { get; private set; }
        /// <summary>
        /// Payload fields; only those for the parsed eventType are set, and the rest stay null.
        /// </summary>
        private String flagId;
        private Vector2 teleportPosition;
        private List<Vector2> deleteBehindBlocks;
        private List<Vector2> deleteMainBlocks;
        private List<Vector2> deleteAheadBlocks;
        private List<Block> addBehindBlocks;
        private List<Block> addMainBlocks;
        private List<Block> addAheadBlocks;
        private List<Item> addItems;
        private List<Enemy> spawnEnemies;

        public Event(string parameters) {
            // The tag text must match an EventType name exactly, including case, or Enum.Parse
            // throws. A missing EventType, Percentage or Delay tag throws inside
            // getValueOfParameter.
            eventType = (EventType)Enum.Parse(typeof(EventType), getValueOfParameter("EventType", parameters));
            // Numbers in level data are parsed with the invariant culture, so a decimal point reads
            // the same on every device.
            percentage = float.Parse(getValueOfParameter("Percentage", parameters), CultureInfo.InvariantCulture);
            delay = float.Parse(getValueOfParameter("Delay", parameters), CultureInfo.InvariantCulture);
            switch (eventType) {

                // Goal and game-over events carry no payload.
                case EventType.goal:
                case EventType.gameOver:
                    break;
                case EventType.teleportPlayer: {
                        // Tile coordinates become the pixel centre of that tile: X 3 gives 3 * 32
                        // + 16 = 112.
                        teleportPosition = new Vector2((float.Parse(getValueOfParameter("X", parameters), CultureInfo.InvariantCulture) * 32) + 16, (float.Parse(getValueOfParameter("Y", parameters), CultureInfo.InvariantCulture) * 32) + 16);
                        break;
                    }
                case EventType.spawnItems: {
                        setSpawnItemsEvent(getValueOfParameter("Items", parameters));
                        break;
                    }
                case EventType.spawnEnemies: {
                        setSpawnEnemiesEvent(getValueOfParameter("Enemies", parameters));
                        break;
                    }
                case EventType.deleteBlocks: {
                        setDeleteBlocks(getValueOfParameter("Blocks", parameters));
                        break;
                    }
                case EventType.addBlocks: {
                        setAddBlocks(getValueOfParameter("Blocks", parameters));
                        break;
                    }

                case EventType.triggerLevelFlag: {
                        flagId = getValueOfParameter("FlagId", parameters);
                        break;
                    }
                case EventType.triggerGameFlag: {
                        flagId = getValueOfParameter("FlagId", parameters);
                        break;
                    }
            }
        }

        private void setSpawnItemsEvent(string parameters) {
            addItems = new List<Item>();
            foreach (string par in getValuesOfParameter("I", parameters)) {
                string[] itemData = par.Split(new Char[]{ ';'});
                Vector2 position = new Vector2(float.Parse(itemData[1], CultureInfo.InvariantCulture), float.Parse(itemData[2], CultureInfo.InvariantCulture));
                addItems.Add(new Item(position, int.Parse(itemData[0])));
            }
        }

        private void setSpawnEnemiesEvent(string parameters) {
            spawnEnemies = new List<Enemy>();
            // Each Enemy needs ID, X, Y, LookTo and a DeathEvents tag. An empty DeathEvents yields
            // no death events, and each DeathEvent body is parsed as a full Event of its own.
            foreach (string par in getValuesOfParameter("Enemy", parameters)) {
                Vector2 position = new Vector2(float.Parse(getValueOfParameter("X", par), CultureInfo.InvariantCulture), float.Parse(getValueOfParameter("Y", par), CultureInfo.InvariantCulture));
                string[] deathEventStrings = getValuesOfParameter("DeathEvent", getValueOfParameter("DeathEvents", par));
                List<Event> deathEvents = new List<Event>();
                foreach (string eventStr in deathEventStrings) {
                    deathEvents.Add(new Event(eventStr));
                }
                spawnEnemies.Add(new Enemy(int.Parse(getValueOfParameter("ID", par)), position, getValueOfParameter("LookTo", par), deathEvents));
            }
        }

        private void setDeleteBlocks(string parameters) {
            deleteBehindBlocks = new List<Vector2>();
            deleteMainBlocks = new List<Vector2>();
            deleteAheadBlocks = new List<Vector2>();
            // All three layer tags must be present, though each may be empty. Entries are plain
            // x;y pairs such as 4;7.
            string[] behindBlockString = getValuesOfParameter("B", getValueOfParameter("BehindBlocks", parameters));
            string[] mainBlockString = getValuesOfParameter("B", getValueOfParameter("MainBlocks", parameters));
            string[] aheadBlockString = getValuesOfParameter("B", getValueOfParameter("AheadBlocks", parameters));
            foreach (string str in behindBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                deleteBehindBlocks.Add(new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture)));
            }
            foreach (string str in mainBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                deleteMainBlocks.Add(new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture)));
            }
            foreach (string str in aheadBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                deleteAheadBlocks.Add(new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture)));
            }
        }

        private void setAddBlocks(string parameters) {
            addBehindBlocks = new List<Block>();
            addMainBlocks = new List<Block>();
            addAheadBlocks = new List<Block>();
            // Unlike deletions, added blocks are id;x;y, so 12;4;7 puts tile 12 at (4, 7).
            string[] behindBlockString = getValuesOfParameter("B", getValueOfParameter("BehindBlocks", parameters));
            string[] mainBlockString = getValuesOfParameter("B", getValueOfParameter("MainBlocks", parameters));
            string[] aheadBlockString = getValuesOfParameter("B", getValueOfParameter("AheadBlocks", parameters));
            foreach (string str in behindBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                addBehindBlocks.Add(new Block(new Vector2(float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture)), int.Parse(split[0])));
            }
            foreach (string str in mainBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                addMainBlocks.Add(new Block(new Vector2(float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture)), int.Parse(split[0])));
            }
            foreach (string str in aheadBlockString) {
                string[] split = str.Split(new Char[] { ';' });
                addAheadBlocks.Add(new Block(new Vector2(float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture)), int.Parse(split[0])));
            }
        }

        /// <summary>
        /// A delay of 1.5 waits 1500 ms. The cast truncates, so a delay under one millisecond runs
        /// with no wait. No handle to the task is kept, so a scheduled trigger cannot be cancelled
        /// from here.
        /// </summary>
        public void triggerEventWithDelay(Level level) {
            if (delay > 0) {
                Task.Delay((int)(delay * 1000)).ContinueWith((arg) => {
                    triggerEvent(level);
                });
            } else {
                triggerEvent(level);
            }
        }

        public void triggerEvent(Level level) {
            // A new roll is drawn on every call, so percentage 25 acts only when that roll is
            // below 25. A failed roll does nothing and is not retried.
            if ((float)Helper.getDoubleRandom(0d, 100d) < percentage) {
                switch (eventType) {

                    case EventType.goal: {
                            level.player.TriggerGoal();
                            break;
                        }
                    case EventType.gameOver: {
                            level.isGameOver = true;
                            break;
                        }
                    case EventType.teleportPlayer: {
                            level.player.teleportPlayer(teleportPosition);
                            break;
                        }
                    case EventType.spawnItems: {
                            triggerSpawnItems(level);
                            break;
                        }
                    case EventType.spawnEnemies: {
                            triggerSpawnEnemies(level);
                            break;
                        }
                    case EventType.deleteBlocks: {
                            triggerDeleteBlocks(level);
                            break;
                        }
                    case EventType.addBlocks: {
                            triggerAddBlocks(level);
                            break;
                        }

                    case EventType.triggerLevelFlag: {
                            level.setFlag(flagId);
                            break;
                        }
                    case EventType.triggerGameFlag: {
                            level.setGameFlag(flagId);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The event's own lists are handed over on each trigger, so repeated triggers pass the
        /// same Item and Enemy objects again.
        /// </summary>
        private void triggerSpawnItems(Level level) {
            level.addItems(addItems);
        }

        private void triggerSpawnEnemies(Level level) {
            level.addEnemies(spawnEnemies);
        }

        private void triggerDeleteBlocks(Level level) {
            level.deleteBehindBlocks(deleteBehindBlocks);
            level.deleteMainBlocks(deleteMainBlocks);
            level.deleteAheadBlocks(deleteAheadBlocks);
        }

        private void triggerAddBlocks(Level level) {
            level.addBehindBlocks(addBehindBlocks);
            level.addMainBlocks(addMainBlocks);
            level.addAheadBlocks(addAheadBlocks);
        }

        /// <summary>
        /// Returns the text between the first opening tag named parameter and the next closing tag
        /// of that name, so Delay tags around 0.5 yield 0.5. A missing opening tag throws
        /// IndexOutOfRangeException at template[1]. A missing closing tag returns everything up to
        /// the next opening tag of the same name.
        /// </summary>
        public static string getValueOfParameter(string parameter, string parameters) {
            string[] template = parameters.Split(new string[] { "<" + parameter + ">" }, StringSplitOptions.None);
            string[] split = template[1].Split(new string[] { "</" + parameter + ">" }, StringSplitOptions.None);
            return split[0];
        }

        /// <summary>
        /// Splits repeated sibling tags at the exact seam where one closes and the next opens, then
        /// strips the outer opening and closing tags. For example, B entries holding 1;2 and 3;4
        /// give the array 1;2, 3;4. Whitespace between siblings breaks the seam and leaves the
        /// entries joined.
        /// </summary>
        public static string[] getValuesOfParameter(string parameter, string parameters) {
            string[] split = parameters.Split(new string[] { "</" + parameter + "><" + parameter + ">" }, StringSplitOptions.None);
            split[0] = split[0].Replace("<" + parameter + ">", "");
            split[split.Length - 1] = split[split.Length - 1].Replace("</" + parameter + ">", "");
            // Empty input would otherwise yield one empty entry; returning an empty array makes an
            // empty tag mean no entries.
            if(split.Length == 1 && split[0] == "") {
                return new string[0];
            }
            return split;
        }
    }
}
