/*
 * Manages a group of 32-pixel tiles that fire a list of Event objects once they have been
 * triggered. The parameter-string constructor reads tag-delimited text into several things: the
 * trigger settings, the tile positions, the requirements and the events. It also builds pixel
 * hitboxes and an X span for Intersects. Update first runs down triggerDelay. For time triggers,
 * it then calls triggerEvents once per interval. For other triggers, it only re-arms canTriggered,
 * so firing depends on some caller invoking triggerEvents. triggerEvents checks every requirement,
 * uses up the armed flag, counts the trigger and rolls a percentage before firing each event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Globalization;

namespace MoneyRunner
{
    //EventBlock eines Blocks
    public class EventBlock
    {
        /// <summary>
        /// positions are in tile units and hitBoxs holds the matching 32x32 pixel squares in the
        /// same order; both, like events and requirements, are filled only by the parameter-string
        /// constructor.
        /// </summary>
        public List<Vector2> positions { get; private set; }
        public List<Rectangle> hitBoxs { get; private set; }

        public int eventId { get; private set; }

        public bool isTriggered { get; private set; }

        public EventTrigger eventTrigger { get; private set; }
        /// <summary>
        /// Seconds counted towards triggerInterval; Update resets it to 0 each time the block is
        /// armed.
        /// </summary>
        public float timeSinceLastTrigger;

        /// <summary>
        /// Seconds Update waits before doing anything; it is counted down in Update and set back to
        /// 2 by triggerEvents when a requirement fails.
        /// </summary>
        public float triggerDelay { get; private set; }
        public float triggerInterval { get; private set; }

        /// <summary>
        /// For time triggers a value of 0 means no limit; numberOfTrigger is raised only inside
        /// triggerEvents.
        /// </summary>
        public int maxNumberOfTrigger { get; private set; }
        public int numberOfTrigger { get; private set; }

        /// <summary>
        /// Chance in percent, compared against a roll in [0, 100), so 100 always fires and 0 never
        /// does.
        /// </summary>
        public float percentageOfTrigger { get; private set; }
        /// <summary>
        /// minX and maxX hold the pixel X span covered by all tiles, from the left edge of the
        /// leftmost tile to the right edge of the rightmost.
        /// </summary>
        public float minX { get; private set; }

        public float maxX { get; private set; }

        /// <summary>
        /// Armed flag: triggerEvents does nothing until it is true, and clears it on every attempt
        /// that passes the requirements.
        /// </summary>
        public bool canTriggered { get; private set; }

        public List<Event> events { get; private set; }
        public List<Requirement> requirements { get; private set; }

        //EventBlock mit eventId, sofort auslösbar
        public EventBlock(Vector2 position, int eventId)
        {
         
            // Armed straight away, so a triggerEvents call can fire before Update has run.
            this.eventId = eventId;
            this.isTriggered = false;
            canTriggered = true;
        }

        //EventBlock eines Blocks, wird entweder getriggert, in einer Zeitlichen Rythmik oder durch eine Aktion am Block
        public EventBlock(Vector2 position, EventTrigger eventTrigger, float triggerDelay, float triggerInterval, int maxNumberOfTrigger, float percentageOfTrigger, string eventParams)
        {
            // Starts unarmed, so it can fire only after Update has reached triggerInterval once.
            this.eventTrigger = eventTrigger;
            this.triggerDelay = triggerDelay;
            this.triggerInterval = triggerInterval;
            this.maxNumberOfTrigger = maxNumberOfTrigger;
            this.percentageOfTrigger = percentageOfTrigger;
            isTriggered = false;
            canTriggered = false;
        }

        //EventBlock aus einem Parameterstring
        public EventBlock(string parameters)
        {
            // Each required tag must be present; getValueOfParameter throws if its opening tag is
            // missing.
            eventTrigger = (EventTrigger)Enum.Parse(typeof(EventTrigger), getValueOfParameter("EventTrigger", parameters));
            triggerDelay = float.Parse(getValueOfParameter("TriggerDelay", parameters), CultureInfo.InvariantCulture);
            triggerInterval = float.Parse(getValueOfParameter("TriggerInterval", parameters), CultureInfo.InvariantCulture);
            maxNumberOfTrigger = int.Parse(getValueOfParameter("MaxNumberOfTrigger", parameters));
            percentageOfTrigger = float.Parse(getValueOfParameter("PercentageOfTrigger", parameters), CultureInfo.InvariantCulture);
            canTriggered = false;
            // Starting at the full interval makes the first check in Update succeed as soon as
            // triggerDelay has run out.
            timeSinceLastTrigger = triggerInterval;
            events = new List<Event>();
            requirements = new List<Requirement>();
            //Parameterstring aufspalten
            string[] positons = getValuesOfParameter("P", getValueOfParameter("Positions", parameters));
            string[] reqs = getValuesOfParameter("Requirement", getValueOfParameter("Requirements", parameters));
            string[] evs = getValuesOfParameter("Event", getValueOfParameter("Events", parameters));
            // The extreme starting values let the first tile set both bounds; with no tiles
            // Intersects finds no hitbox and returns false.
            minX = float.MaxValue;
            maxX = 0;
            positions = new List<Vector2>();
            hitBoxs = new List<Rectangle>();
            foreach(string p in positons)
            {
                // Each entry is "x;y" in tile units, parsed with a '.' decimal separator
                // regardless of device culture.
                Vector2 v = new Vector2(float.Parse(p.Split(';')[0], CultureInfo.InvariantCulture), float.Parse(p.Split(';')[1], CultureInfo.InvariantCulture));
                // Example: tiles at X=3 and X=4 give minX = 96 and maxX = 4*32+32 = 160.
                if (v.X * 32 < minX)
                {
                    minX = v.X * 32;
                }
                if(v.X*32+32 > maxX)
                {
                    maxX = v.X * 32 + 32;
                }
                positions.Add(v);
                // The cast truncates, so a tile at X=2.5 gets a hitbox starting at pixel 80.
                hitBoxs.Add(new Rectangle((int)(v.X * 32), (int)(v.Y * 32), 32, 32));
            }
            foreach(string r in reqs)
            {
                requirements.Add(new Requirement(r));
            }
            foreach(string e in evs)
            {
                events.Add(new Event(e));
            }
        }

        //Updatet die EventBlöcke, falls sie sich zeitlich rythmisch triggern soll, zählt sie hoch.
        public void Update(GameTime gameTime, Level level)
        {
            // The countdown may go below zero by one frame's time. Example: a delay of 0.01 minus
            // a 0.016 s frame gives -0.006, and processing resumes on the next frame.
            if (triggerDelay > 0)
            {
                triggerDelay -= (float)(gameTime.ElapsedGameTime.TotalSeconds);
                return;
            }
            //TimeTrigger
            if (eventTrigger == EventTrigger.time)
            {
                if (maxNumberOfTrigger == 0 || numberOfTrigger < maxNumberOfTrigger)
                {
                    timeSinceLastTrigger += (float)(gameTime.ElapsedGameTime.TotalSeconds);
                    // Example: with an interval of 2 s at 60 frames per second, this fires about
                    // every 120 frames; resetting to 0 discards any overshoot.
                    if (timeSinceLastTrigger >= triggerInterval)
                    {
                        // The flag has to be set before the call, because triggerEvents ignores an
                        // unarmed block.
                        canTriggered = true;
                        timeSinceLastTrigger = 0;
                        // If a requirement fails here, the block stays armed and triggerEvents
                        // sets a 2 s delay. The next attempt then comes after that delay plus
                        // another full interval.
                        triggerEvents(level);

                    }

                }
            }
            //ActionTrigger
            else
            {
                // The timer runs only while the block is unarmed. Once armed, it stays armed until
                // triggerEvents uses the flag up.
                if (canTriggered == false)
                {
                    // Here any maxNumberOfTrigger of 0 or below means no limit, while the time
                    // branch treats only 0 that way.
                    if (maxNumberOfTrigger <= 0 || numberOfTrigger < maxNumberOfTrigger)
                    {
                        timeSinceLastTrigger += (float)(gameTime.ElapsedGameTime.TotalSeconds);
                        if (timeSinceLastTrigger >= triggerInterval)
                        {
                            canTriggered = true;
                            timeSinceLastTrigger = 0;
                        }
                    }
                }
            }

        }
        public bool Intersects(Rectangle rectangle)
        {
            // Cheap rejection on the X span first. Example: with minX 96 and maxX 160, a rectangle
            // at X=200 is rejected without checking any hitbox.
            if(rectangle.X > maxX || rectangle.X + rectangle.Width < minX)
            {
                return false;
            }
            foreach(Rectangle hitbox in hitBoxs)
            {
                if (hitbox.Intersects(rectangle))
                {
                    return true;
                }
            }
            return false;
        }
        public void Draw(SpriteBatch sb, Camera camera)
        {
        }

        public void triggerEvents(Level level)
        {
            // Every requirement is evaluated, even after one has already failed.
            bool requirementsMet = true;
            foreach (Requirement r in requirements)
            {
                if (!r.checkRequirement(level))
                {
                    requirementsMet = false;
                }
            }
            if (requirementsMet)
            {
                if (canTriggered)
                {
                    float roll = (float)Helper.getDoubleRandom(0, 100);
                    // The flag and the count are used up before the roll, so a failed roll still
                    // counts against maxNumberOfTrigger.
                    canTriggered = false;
                    numberOfTrigger++;
                    if (roll < percentageOfTrigger)
                    {
                        foreach (Event ev in events)
                        {
                            ev.triggerEventWithDelay(level);
                        }
                    }
                }
            }
            else
            {
                // Failing requirements leave canTriggered as it was and make Update pause for 2
                // seconds.
                triggerDelay = 2;
            }
        }


        //Text von Parameterstring auslesen.
        public static string getValueOfParameter(string Parameter, string text)
        {
            // Returns the text between the first "<Parameter>" and the following "</Parameter>".
            // Example: ("A", "x<A>5</A>") gives "5". It throws IndexOutOfRangeException if the
            // opening tag is absent, and returns the rest of the text if the closing tag is
            // absent.
            return text.Split(new string[] { "<" + Parameter + ">" }, StringSplitOptions.None)[1].Split(new string[] { "</" + Parameter + ">" }, StringSplitOptions.None)[0];
        }
        public static string[] getValuesOfParameter(string Parameter, string text)
        {
            // Example: "<P>1;2</P><P>3;4</P>" splits into "<P>1;2" and "3;4</P>", and the next two
            // lines strip the outer tags. An empty section, or "<P></P>", ends up as a single
            // empty string and is returned as an empty array.
            string[] result = text.Split(new string[] { "</" + Parameter + "><" + Parameter + ">" }, StringSplitOptions.None);
            result[0] = result[0].Replace("<" + Parameter + ">", "");
            result[result.Length - 1] = result[result.Length-1].Replace("</" + Parameter + ">", "");
            if (result.Length == 1 && result[0] == "")
            {
                return new string[0];
            }
            return result;
        }
    }
}
