/*
 * Builds the game's fixed world map in memory: initalizeDimensions creates six World objects and
 * adds them to betaDim, each with its map texture, required total score, neighbour world ids and
 * an ordered chain of WorldLevel pads. getWorld then looks worlds up by id, so initalizeDimensions
 * must run first, and it reads MyTextures fields at call time, so those must already hold their
 * textures. Within a world each level links to its neighbours by id, with the first level naming
 * itself as previous and the last naming itself as next.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    public static class Dimensions
    {
        public static List<World> betaDim { get; private set; }
        public static List<World> MiddleAge { get; private set; }
        public static List<World> PirateAge { get; private set; }
        public static List<World> FactoryAge { get; private set; }
        public static List<World> RomanAge { get; private set; }
        public static List<World> EgyptAge { get; private set; }
        public static List<World> CyberDimemsion { get; private set; }
        public static List<World> ActiveDimension { get; private set; }

        /// <summary>
        /// Each call replaces betaDim with a new list and rebuilds every world.
        /// </summary>
        public static void initalizeDimensions() {

            #region betaDim

            betaDim = new List<World>();

            World world00 = new World(0);
            // One list instance serves every world; each later region clears it before adding that
            // world's levels.
            List<WorldLevel> levels = new List<WorldLevel>();
            // Arguments are id, previous id, next id, level name, 32x32 pad rectangle on the map,
            // first axis toward the next pad, first axis toward the previous pad, and maxScore. An
            // empty axis string is treated like "y" by WorldLevel's waypoint methods, which test
            // only for "x".
            levels.Add(new WorldLevel(0, 0, 1, "Level-00-00", new Rectangle(70 , 28 ,32,32), "", "y", 570));
            levels.Add(new WorldLevel(1, 0, 2, "Level-00-01", new Rectangle(222, 87 ,32,32), "x", "x", 930));
            levels.Add(new WorldLevel(2, 1, 3, "Level-00-02", new Rectangle(272, 246,32,32), "y", "y", 720));
            levels.Add(new WorldLevel(3, 2, 4, "Level-00-03", new Rectangle(391, 196,32,32), "x", "x", 550));
            // The last level names itself (4) as next, closing the chain.
            levels.Add(new WorldLevel(4, 3, 4, "Level-00-04", new Rectangle(496, 137,32,32), "y", "", 595));
            // World 0 is given a required total of 0; the later worlds ask for 1950, 4200, 11500,
            // 18500 and 28000 in turn.
            world00.setNeededTotalScore(0);
            world00.setMap(MyTextures.world00);
            world00.setLevels(levels);
            // World 0 gets only a next id; no previous world is set for it.
            world00.setNextWorldId(1);
            betaDim.Add(world00);

            #endregion


            #region MiddleAge

            levels.Clear();

            World world01 = new World(1);
            world01.setNeededTotalScore(1950);
            world01.setMap(MyTextures.world01);
            levels.Add(new WorldLevel(0, 0, 1, "Level-01-00", new Rectangle(54 , 246,32,32), "", "x", 855));
            levels.Add(new WorldLevel(1, 0, 2, "Level-01-01", new Rectangle(130 , 87, 32,32), "y", "x", 1010));
            levels.Add(new WorldLevel(2, 1, 3, "Level-01-02", new Rectangle(214 , 87, 32,32), "x", "y", 960));
            levels.Add(new WorldLevel(3, 2, 4, "Level-01-03", new Rectangle(261 , 186,32,32), "x", "x", 695));
            levels.Add(new WorldLevel(4, 3, 5, "Level-01-04", new Rectangle(319 , 287,32,32), "y", "y", 540));
            levels.Add(new WorldLevel(5, 4, 6, "Level-01-05", new Rectangle(416 , 202,32,32), "x", "x", 880));
            levels.Add(new WorldLevel(6, 5, 7, "Level-01-06", new Rectangle(470 , 71, 32,32), "y", "y", 800));
            // Level 7 is this world's last pad, so its next id points to itself and the axis after
            // maxScore's neighbour slot for the next step is empty.
            levels.Add(new WorldLevel(7, 6, 7, "Level-01-07", new Rectangle(553 , 159,32,32), "x", "", 970));
            world01.setLevels(levels);
            world01.setPrevWorldId(0);
            world01.setNextWorldId(2);
            betaDim.Add(world01);


            #endregion

            #region PirateAge

            levels.Clear();

            World world02 = new World(2);
            world02.setNeededTotalScore(4200);
            world02.setMap(MyTextures.world02);
            levels.Add(new WorldLevel(0, 0, 1, "Level-02-00", new Rectangle(86, 44, 32,32), "", "y", 1080));
            levels.Add(new WorldLevel(1, 0, 2, "Level-02-01", new Rectangle(130, 150,32,32), "x", "x", 1280));
            levels.Add(new WorldLevel(2, 1, 3, "Level-02-02", new Rectangle(190, 262,32,32), "y", "y", 970));
            levels.Add(new WorldLevel(3, 2, 4, "Level-02-03", new Rectangle(303, 207,32,32), "x", "x", 1000));
            levels.Add(new WorldLevel(4, 3, 5, "Level-02-04", new Rectangle(351, 76 ,32,32), "y", "y", 1550));
            levels.Add(new WorldLevel(5, 4, 6, "Level-02-05", new Rectangle(512, 118,32,32), "x", "x", 2100));
            levels.Add(new WorldLevel(6, 5, 7, "Level-02-06", new Rectangle(470, 182,32,32), "y", "x", 1250));
            levels.Add(new WorldLevel(7, 6, 7, "Level-02-07", new Rectangle(537, 287,32,32), "y", "", 2480));
            world02.setLevels(levels);
            world02.setPrevWorldId(1);
            world02.setNextWorldId(3);
            betaDim.Add(world02);


            #endregion

            #region FactoryAge

            levels.Clear();

            World world03 = new World(3);
            world03.setNeededTotalScore(11500);
            world03.setMap(MyTextures.world03);
            levels.Add(new WorldLevel(0, 0, 1, "Level-03-00", new Rectangle(54 , 246, 32,32), "", "x", 1250));
            // The ninth argument marks this pad as special (isSpecialLevel), which WorldLevel.Draw
            // renders with the S_ pad textures.
            levels.Add(new WorldLevel(1, 0, 2, "Level-03-01", new Rectangle(130 , 87 , 32, 32), "y", "x", 1300, true));
            levels.Add(new WorldLevel(2, 1, 3, "Level-03-02", new Rectangle(214 , 87 , 32,32), "x", "y", 1050));
            levels.Add(new WorldLevel(3, 2, 4, "Level-03-03", new Rectangle(261 , 186, 32, 32), "x", "x", 1450));
            levels.Add(new WorldLevel(4, 3, 5, "Level-03-04", new Rectangle(319 , 287, 32, 32), "y", "y", 1500));
            levels.Add(new WorldLevel(5, 4, 6, "Level-03-05", new Rectangle(416 , 202, 32, 32), "x", "x", 1660));
            levels.Add(new WorldLevel(6, 5, 7, "Level-03-06", new Rectangle(470 , 71 , 32, 32), "y", "y", 1700));
            levels.Add(new WorldLevel(7, 6, 7, "Level-03-07", new Rectangle(553 , 159, 32, 32), "x", "", 1640));
            world03.setLevels(levels);
            world03.setPrevWorldId(2);
            world03.setNextWorldId(4);
            betaDim.Add(world03);
            #endregion

            #region RomanAge

            levels.Clear();

            World world04 = new World(4);
            world04.setNeededTotalScore(18500);
            world04.setMap(MyTextures.world04);
            // This world has ten levels, ids 0 to 9, the longest chain built here.
            levels.Add(new WorldLevel(0, 0, 1, "Level-04-00", new Rectangle(30, 214, 32, 32), "", "x", 1340));
            levels.Add(new WorldLevel(1, 0, 2, "Level-04-01", new Rectangle(130, 92, 32, 32), "y", "y", 1200));
            // Second special pad, marked the same way as Level-03-01.
            levels.Add(new WorldLevel(2, 1, 3, "Level-04-02", new Rectangle(130, 262, 32, 32), "y", "x", 1640, true));
            levels.Add(new WorldLevel(3, 2, 4, "Level-04-03", new Rectangle(222, 262, 32, 32), "x", "x", 1740));
            levels.Add(new WorldLevel(4, 3, 5, "Level-04-04", new Rectangle(295, 75 , 32, 32), "y", "y", 1700));
            levels.Add(new WorldLevel(5, 4, 6, "Level-04-05", new Rectangle(295, 207, 32, 32), "y", "x", 2000));
            levels.Add(new WorldLevel(6, 5, 7, "Level-04-06", new Rectangle(364, 207, 32, 32), "x", "x", 1850));
            levels.Add(new WorldLevel(7, 6, 8, "Level-04-07", new Rectangle(438, 55 , 32, 32), "y", "y", 1600));
            levels.Add(new WorldLevel(8, 7, 9, "Level-04-08", new Rectangle(528, 154, 32, 32), "x", "x", 3000));
            levels.Add(new WorldLevel(9, 8, 9, "Level-04-09", new Rectangle(585, 270, 32, 32), "y", "", 1500));
            world04.setLevels(levels);
            world04.setPrevWorldId(3);
            world04.setNextWorldId(5);
            betaDim.Add(world04);
            #endregion
            
            #region EgyptAge

            levels.Clear();

            World world05 = new World(5);
            world05.setNeededTotalScore(28000);
            world05.setMap(MyTextures.world05);
            levels.Add(new WorldLevel(0, 0, 1, "Level-05-00", new Rectangle(114, 175, 32, 32), "", "x", 1500));
            levels.Add(new WorldLevel(1, 0, 2, "Level-05-01", new Rectangle(222, 105, 32, 32), "y", "y", 2300));
            levels.Add(new WorldLevel(2, 1, 3, "Level-05-02", new Rectangle(303, 167, 32, 32), "x", "y", 3000));
            levels.Add(new WorldLevel(3, 2, 4, "Level-05-03", new Rectangle(238, 302, 32, 32), "x", "y", 2000));

            levels.Add(new WorldLevel(4, 3, 5, "Level-05-04", new Rectangle(396, 246, 32, 32), "x", "x", 2000));
            // lockLevel sets isLevelLocked and returns the same instance, so it can be chained
            // inside Add; these locked pads get a maxScore of 0 and Draw puts the coming-soon sign
            // over them.
            levels.Add(new WorldLevel(5, 4, 6, "Level-05-05", new Rectangle(438, 79, 32, 32), "y", "y", 0).lockLevel());
            // Last pad of the last world: its next id is its own (6) and it is locked too.
            levels.Add(new WorldLevel(6, 5, 6, "Level-05-06", new Rectangle(512, 150, 32, 32), "x", "", 0).lockLevel());

            world05.setLevels(levels);
            world05.setPrevWorldId(4);
            // World 5 gets a previous id but no next id, ending the chain of worlds.
            betaDim.Add(world05);


            #endregion


        }
        #region auschus

        /// <summary>
        /// Linear search by worldId; List.Find returns null when no world has that id, and betaDim
        /// is null until initalizeDimensions has run.
        /// </summary>
        public static World getWorld(int worldId) {
            return betaDim.Find(x => x.worldId == worldId);
        }

        #endregion

    }
}
