/*
 * Holds the catalogue of map tiles and draws them by id. Each tile pairs a numeric id with a 32 by
 * 32 cell of a tile-set atlas, a side string and optional extra values. The constructor fills the
 * list, sorts it by id and builds an id-to-index array, so getTile is a direct lookup rather than
 * a search. setTileSet then loads the atlas and two fluid textures by tile-set name. Update
 * advances a shared frame counter for fluid tiles and recomputes the source rectangle they use, so
 * it should run before DrawTile each frame. DrawTile draws ordinary tiles from the atlas and fluid
 * tiles from a water texture, placing each from its grid position, a pixel offset and the screen
 * scale.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MoneyRunner
{
    /// <summary>
    /// One instance owns both the tile catalogue and the fluid animation state, so every fluid tile
    /// drawn through the same instance shows the same frame at the same moment.
    /// </summary>
    public class TileMap
    {
        /// <summary>
        /// Seconds gathered since the last fluid frame change. Update resets this to zero rather
        /// than subtracting the threshold, so any excess over the threshold is dropped and a very
        /// long frame still advances the animation by only one step.
        /// </summary>
        private float fluidAnimationTimer = 0;
        /// <summary>
        /// Number of animation frames stacked vertically in the fluid textures; fluidAnimationStep
        /// wraps back to 0 on reaching it, so steps run from 0 to 7.
        /// </summary>
        private int numerOfFluidTiles = 8;
        /// <summary>
        /// Current fluid frame, kept within 0..7; Update multiplies it by 32 to move the source
        /// rectangle down that many pixels.
        /// </summary>
        private int fluidAnimationStep = 0;
        /// <summary>
        /// How long a frame lasts before the next step. The test in Update is strictly greater
        /// than, so each frame holds for a little over 0.3 s, rounded up to whole updates, and a
        /// full cycle of 8 frames takes a little over 2.4 seconds.
        /// </summary>
        private float fluidAnimationTimerThr = 0.3f;

        /// <summary>
        /// Source rectangle for the current fluid frame, shared by surface and body fluid tiles
        /// alike. It keeps the default Rectangle value until Update has run once.
        /// </summary>
        private Rectangle fluidRect;

        /// <summary>
        /// Atlas sampled with each ordinary tile's rectangle; the cells named through
        /// getTileRectangle index into it in 32-pixel steps.
        /// </summary>
        public Texture2D tileTexture { get; private set; }
        /// <summary>
        /// Drawn for fluid tiles whose isFluidSurface is false, sampled with fluidRect.
        /// </summary>
        public Texture2D waterTexture { get; private set; }
        /// <summary>
        /// Drawn for fluid tiles whose isFluidSurface is true, sampled with the same fluidRect as
        /// waterTexture, so both textures must hold their frames in the same layout.
        /// </summary>
        public Texture2D waterSurfaceTexture { get; private set; }
        public Texture2D lavaTexture { get; private set; }
        public Texture2D lavaSurfaceTexture { get; private set; }

        /// <summary>
        /// Catalogue sorted by ascending id once the constructor finishes. The indices stored in
        /// listIds refer to positions in this list, so changing its contents without rebuilding
        /// listIds breaks getTile.
        /// </summary>
        public List<Tile> tiles { get; private set; }
        /// <summary>
        /// Maps a tile id to its index in tiles. Slots for ids with no tile stay 0, which after
        /// sorting is the index of tile id 0, so such ids quietly resolve to that tile. Ids must
        /// lie in 0..4095.
        /// </summary>
        public int[] listIds { get; private set; }

        /// <summary>
        /// Screen scale captured once when the map is built; later changes to Game1.screenScale do
        /// not reach this instance.
        /// </summary>
        private float scale;

        /// <summary>
        /// Registers every tile, then sorts and indexes them. Each getTileRectangle(x, y) call
        /// names a column and row of 32-pixel cells in the atlas. The string lists which of top,
        /// left, bottom and right apply, or none. Several ids reuse one cell with a different
        /// string or different extra values.
        /// </summary>
        public TileMap()
        {
            tiles = new List<Tile>();
            // Id 0 sorts first, so it also becomes the fallback for any id that was never added
            // (see listIds).
            tiles.Add(new Tile(0,   getTileRectangle(7, 0),  "none"));

            // Ids 1 to 49 use cells in columns 0 to 7, rows 0 to 7, with the shorter constructor.
            // Later sets repeat this arrangement at other atlas positions.
            tiles.Add(new Tile(1,   getTileRectangle(1, 1),  "top"));
            tiles.Add(new Tile(2,   getTileRectangle(0, 1),  "top"));
            tiles.Add(new Tile(3,   getTileRectangle(2, 1),  "top"));

            tiles.Add(new Tile(4,   getTileRectangle(4, 0),  "top left"));
            tiles.Add(new Tile(5,   getTileRectangle(5, 4),  "none"));
            tiles.Add(new Tile(6,   getTileRectangle(4, 1),  "left"));

            tiles.Add(new Tile(7,   getTileRectangle(6, 0),  "top right"));
            tiles.Add(new Tile(8,   getTileRectangle(6, 4),  "none"));
            tiles.Add(new Tile(9,   getTileRectangle(6, 1),  "right"));

            tiles.Add(new Tile(10,  getTileRectangle(1, 2),  "none"));
            tiles.Add(new Tile(11,  getTileRectangle(0, 2),  "none"));
            tiles.Add(new Tile(12,  getTileRectangle(2, 2),  "none"));

            tiles.Add(new Tile(13,  getTileRectangle(1, 3),  "none"));
            tiles.Add(new Tile(14,  getTileRectangle(0, 3),  "none"));
            tiles.Add(new Tile(15,  getTileRectangle(2, 3),  "none"));
       
            tiles.Add(new Tile(16,  getTileRectangle(1, 0),  "top"));
            tiles.Add(new Tile(17,  getTileRectangle(0, 0),  "top"));
            tiles.Add(new Tile(18,  getTileRectangle(2, 0),  "top"));

            tiles.Add(new Tile(19,  getTileRectangle(3, 1),  "top"));
            tiles.Add(new Tile(20,  getTileRectangle(3, 2),  "none"));
            tiles.Add(new Tile(21,  getTileRectangle(3, 3),  "none"));
            tiles.Add(new Tile(22,  getTileRectangle(3, 0),  "top"));

            tiles.Add(new Tile(23,  getTileRectangle(4, 2),  "left bottom"));
            tiles.Add(new Tile(24,  getTileRectangle(5, 2),  "bottom"));
            tiles.Add(new Tile(25,  getTileRectangle(6, 2),  "bottom right"));

            // Ids 26 to 32 carry two, three or all four side names, unlike the single-name entries
            // above.
            tiles.Add(new Tile(26,  getTileRectangle(5, 0),  "left right"));
            tiles.Add(new Tile(27,  getTileRectangle(5, 1),  "top bottom"));
            tiles.Add(new Tile(28,  getTileRectangle(3, 4),  "top right bottom"));
            tiles.Add(new Tile(29,  getTileRectangle(3, 5),  "left top right"));
            tiles.Add(new Tile(30,  getTileRectangle(4, 4),  "left bottom right"));
            tiles.Add(new Tile(31,  getTileRectangle(4, 5),  "top left bottom"));
            tiles.Add(new Tile(32,  getTileRectangle(4, 3),  "top left bottom right"));

            tiles.Add(new Tile(33,  getTileRectangle(5, 3),  "none"));
            tiles.Add(new Tile(34,  getTileRectangle(6, 3),  "none"));
            tiles.Add(new Tile(35,  getTileRectangle(5, 5),  "none"));
            tiles.Add(new Tile(36,  getTileRectangle(6, 5),  "none"));

            tiles.Add(new Tile(37,  getTileRectangle(1, 4),  "none"));
            tiles.Add(new Tile(38,  getTileRectangle(2, 4),  "none"));
            tiles.Add(new Tile(39,  getTileRectangle(1, 5),  "none"));
            tiles.Add(new Tile(40,  getTileRectangle(2, 5),  "none"));

            // Ids 41 to 49 and 83 to 89 use rows 6 and 7 of the first block.
            tiles.Add(new Tile(41,  getTileRectangle(0, 6),  "top"));
            tiles.Add(new Tile(42,  getTileRectangle(1, 6),  "top"));
            tiles.Add(new Tile(43,  getTileRectangle(2, 6),  "top"));

            tiles.Add(new Tile(44,  getTileRectangle(0, 7),  "bottom"));
            tiles.Add(new Tile(45,  getTileRectangle(1, 7),  "bottom"));
            tiles.Add(new Tile(46,  getTileRectangle(2, 7),  "bottom"));

            tiles.Add(new Tile(47,  getTileRectangle(3, 6),  "right"));
            tiles.Add(new Tile(48,  getTileRectangle(4, 6),  "right"));
            tiles.Add(new Tile(49,  getTileRectangle(5, 6),  "right"));

            // These ids are added in descending order; the sort at the end makes insertion order
            // irrelevant to lookup.
            tiles.Add(new Tile(89,  getTileRectangle(3, 7),  "left"));
            tiles.Add(new Tile(88,  getTileRectangle(4, 7),  "left"));
            tiles.Add(new Tile(87,  getTileRectangle(5, 7),  "left"));

            tiles.Add(new Tile(86,  getTileRectangle(0, 4),  "top left"));
            tiles.Add(new Tile(85,  getTileRectangle(0, 5),  "top right"));
            tiles.Add(new Tile(84,  getTileRectangle(6, 6),  "bottom right"));
            tiles.Add(new Tile(83,  getTileRectangle(6, 7),  "left bottom"));
        
            // Ids 484 to 486 take row 9 cells in columns 10 to 12.
            tiles.Add(new Tile(484,  getTileRectangle(10, 9),  "none"));
            tiles.Add(new Tile(485,  getTileRectangle(11, 9),  "none"));
            tiles.Add(new Tile(486,  getTileRectangle(12, 9),  "none"));

            // Ids 480 to 483 reuse the cells of ids 9, 6, 24 and 1 but with "none", giving a
            // variant of each cell without side names.
            tiles.Add(new Tile(480,  getTileRectangle(6, 1),  "none"));
            tiles.Add(new Tile(481,  getTileRectangle(4, 1),  "none"));
            tiles.Add(new Tile(482,  getTileRectangle(5, 2),  "none"));
            tiles.Add(new Tile(483,  getTileRectangle(1, 1),  "none"));

            // Ids 401 to 456 copy the layout of ids 1 to 49 shifted eight columns right. For
            // example, id 404 takes cell (12, 0), pixel origin (384, 0), where id 4 takes (4, 0).
            tiles.Add(new Tile(401,   getTileRectangle(9, 1),  "top"));
            tiles.Add(new Tile(402,   getTileRectangle(8, 1),  "top"));
            tiles.Add(new Tile(403,   getTileRectangle(10, 1),  "top"));

            tiles.Add(new Tile(404,   getTileRectangle(12, 0),  "top left"));
            tiles.Add(new Tile(405,  getTileRectangle(13, 4),  "none"));
            tiles.Add(new Tile(406,   getTileRectangle(12, 1),  "left"));

            tiles.Add(new Tile(407,   getTileRectangle(14, 0),  "top right"));
            tiles.Add(new Tile(408,  getTileRectangle(14, 4),  "none"));
            tiles.Add(new Tile(409,   getTileRectangle(14, 1),  "right"));

            tiles.Add(new Tile(410,  getTileRectangle(9, 2),  "none"));
            tiles.Add(new Tile(411,  getTileRectangle(8, 2),  "none"));
            tiles.Add(new Tile(412,  getTileRectangle(10, 2),  "none"));

            tiles.Add(new Tile(413,  getTileRectangle(9, 3),  "none"));
            tiles.Add(new Tile(414,  getTileRectangle(8, 3),  "none"));
            tiles.Add(new Tile(415,  getTileRectangle(10, 3),  "none"));
       
            tiles.Add(new Tile(416,  getTileRectangle(9, 0),  "top"));
            tiles.Add(new Tile(417,  getTileRectangle(8, 0),  "top"));
            tiles.Add(new Tile(418,  getTileRectangle(10, 0),  "top"));

            tiles.Add(new Tile(419,  getTileRectangle(11, 1),  "top"));
            tiles.Add(new Tile(420,  getTileRectangle(11, 2),  "none"));
            tiles.Add(new Tile(421,  getTileRectangle(11, 3),  "none"));
            tiles.Add(new Tile(422,  getTileRectangle(11, 0),  "top"));

            tiles.Add(new Tile(423,  getTileRectangle(12, 2),  "left bottom"));
            tiles.Add(new Tile(424,  getTileRectangle(13, 2),  "bottom"));
            tiles.Add(new Tile(425,  getTileRectangle(14, 2),  "bottom right"));

            tiles.Add(new Tile(426,  getTileRectangle(13, 0),  "left right"));
            tiles.Add(new Tile(427,  getTileRectangle(13, 1),  "top bottom"));
            tiles.Add(new Tile(428,  getTileRectangle(11, 4),  "top right bottom"));
            tiles.Add(new Tile(429,  getTileRectangle(11, 5),  "left top right"));
            tiles.Add(new Tile(430,  getTileRectangle(12, 4),  "left bottom right"));
            tiles.Add(new Tile(431,  getTileRectangle(12, 5),  "top left bottom"));
            tiles.Add(new Tile(432,  getTileRectangle(12, 3),  "top left bottom right"));

            tiles.Add(new Tile(433,  getTileRectangle(13, 3),  "none"));
            tiles.Add(new Tile(434,  getTileRectangle(14, 3),  "none"));
            tiles.Add(new Tile(435,  getTileRectangle(13, 5),  "none"));
            tiles.Add(new Tile(436,  getTileRectangle(14, 5),  "none"));

            tiles.Add(new Tile(437,  getTileRectangle(9, 4),  "none"));
            tiles.Add(new Tile(438,  getTileRectangle(10, 4),  "none"));
            tiles.Add(new Tile(439,  getTileRectangle(9, 5),  "none"));
            tiles.Add(new Tile(440,  getTileRectangle(10, 5),  "none"));

            tiles.Add(new Tile(441,  getTileRectangle(8, 6),  "top"));
            tiles.Add(new Tile(442,  getTileRectangle(9, 6),  "top"));
            tiles.Add(new Tile(443,  getTileRectangle(10, 6),  "top"));

            tiles.Add(new Tile(444,  getTileRectangle(8, 7),  "bottom"));
            tiles.Add(new Tile(445,  getTileRectangle(9, 7),  "bottom"));
            tiles.Add(new Tile(446,  getTileRectangle(10, 7),  "bottom"));

            tiles.Add(new Tile(447,  getTileRectangle(11, 6),  "right"));
            tiles.Add(new Tile(448,  getTileRectangle(12, 6),  "right"));
            tiles.Add(new Tile(449,  getTileRectangle(13, 6),  "right"));

            tiles.Add(new Tile(450,  getTileRectangle(11, 7),  "left"));
            tiles.Add(new Tile(451,  getTileRectangle(12, 7),  "left"));
            tiles.Add(new Tile(452,  getTileRectangle(13, 7),  "left"));

            tiles.Add(new Tile(453,  getTileRectangle(8, 4),  "top left"));
            tiles.Add(new Tile(454,  getTileRectangle(8, 5),  "top right"));
            tiles.Add(new Tile(455,  getTileRectangle(14, 6),  "bottom right"));
            tiles.Add(new Tile(456,  getTileRectangle(14, 7),  "left bottom"));



            // Ids 461 to 463 use row 10. Ids 457 to 460 below then reuse the cells of 409, 406,
            // 424 and 401 with "none", mirroring how 480 to 483 relate to the first set.
            tiles.Add(new Tile(461,  getTileRectangle(10, 10),  "none"));
            tiles.Add(new Tile(462,  getTileRectangle(11, 10),  "none"));
            tiles.Add(new Tile(463,  getTileRectangle(12, 10),  "none"));

            tiles.Add(new Tile(457,  getTileRectangle(14, 1),  "none"));
            tiles.Add(new Tile(458,  getTileRectangle(12, 1),  "none"));
            tiles.Add(new Tile(459,  getTileRectangle(13, 2),  "none"));
            tiles.Add(new Tile(460,  getTileRectangle(9, 1),  "none"));

            // Ids 501 to 556 repeat the 401 layout seven columns further right (id 504 at (19, 0)
            // against 404 at (12, 0)). Every entry passes the extra pair 0.35f and 1.2f to the
            // Tile constructor.
            tiles.Add(new Tile(501,   getTileRectangle(16, 1),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(502,   getTileRectangle(15, 1),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(503,   getTileRectangle(17, 1),  "top"   ,0.35f, 1.2f));

            tiles.Add(new Tile(504,   getTileRectangle(19, 0),  "top left"   ,0.35f, 1.2f));
            tiles.Add(new Tile(505,  getTileRectangle(20, 4),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(506,   getTileRectangle(19, 1),  "left"   ,0.35f, 1.2f));

            tiles.Add(new Tile(507,   getTileRectangle(21, 0),  "top right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(508,  getTileRectangle(21, 4),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(509,   getTileRectangle(21, 1),  "right"   ,0.35f, 1.2f));

            tiles.Add(new Tile(510,  getTileRectangle(16, 2),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(511,  getTileRectangle(15, 2),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(512,  getTileRectangle(17, 2),  "none"   ,0.35f, 1.2f));

            tiles.Add(new Tile(513,  getTileRectangle(16, 3),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(514,  getTileRectangle(15, 3),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(515,  getTileRectangle(17, 3),  "none"   ,0.35f, 1.2f));
       
            tiles.Add(new Tile(516,  getTileRectangle(16, 0),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(517,  getTileRectangle(15, 0),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(518,  getTileRectangle(17, 0),  "top"   ,0.35f, 1.2f));

            tiles.Add(new Tile(519,  getTileRectangle(18, 1),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(520,  getTileRectangle(18, 2),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(521,  getTileRectangle(18, 3),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(522,  getTileRectangle(18, 0),  "top"   ,0.35f, 1.2f));

            tiles.Add(new Tile(523,  getTileRectangle(19, 2),  "left bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(524,  getTileRectangle(20, 2),  "bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(525,  getTileRectangle(21, 2),  "bottom right"   ,0.35f, 1.2f));

            tiles.Add(new Tile(526,  getTileRectangle(20, 0),  "left right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(527,  getTileRectangle(20, 1),  "top bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(528,  getTileRectangle(18, 4),  "top right bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(529,  getTileRectangle(18, 5),  "left top right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(530,  getTileRectangle(19, 4),  "left bottom right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(531,  getTileRectangle(19, 5),  "top left bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(532,  getTileRectangle(19, 3),  "top left bottom right"   ,0.35f, 1.2f));

            tiles.Add(new Tile(533,  getTileRectangle(20, 3),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(534,  getTileRectangle(21, 3),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(535,  getTileRectangle(20, 5),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(536,  getTileRectangle(21, 5),  "none"   ,0.35f, 1.2f));

            tiles.Add(new Tile(537,  getTileRectangle(16, 4),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(538,  getTileRectangle(17, 4),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(539,  getTileRectangle(16, 5),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(540,  getTileRectangle(17, 5),  "none"   ,0.35f, 1.2f));

            tiles.Add(new Tile(541,  getTileRectangle(15, 6),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(542,  getTileRectangle(16, 6),  "top"   ,0.35f, 1.2f));
            tiles.Add(new Tile(543,  getTileRectangle(17, 6),  "top"   ,0.35f, 1.2f));

            tiles.Add(new Tile(544,  getTileRectangle(15, 7),  "bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(545,  getTileRectangle(16, 7),  "bottom"   ,0.35f, 1.2f));
            tiles.Add(new Tile(546,  getTileRectangle(17, 7),  "bottom"   ,0.35f, 1.2f));

            tiles.Add(new Tile(547,  getTileRectangle(18, 6),  "right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(548,  getTileRectangle(19, 6),  "right"   ,0.35f, 1.2f));
            tiles.Add(new Tile(549,  getTileRectangle(20, 6),  "right"   ,0.35f, 1.2f));

            tiles.Add(new Tile(550,  getTileRectangle(18, 7),  "left"   ,0.35f, 1.2f));
            tiles.Add(new Tile(551,  getTileRectangle(19, 7),  "left"   ,0.35f, 1.2f));
            tiles.Add(new Tile(552,  getTileRectangle(20, 7),  "left"   ,0.35f, 1.2f));

            tiles.Add(new Tile(553,  getTileRectangle(15, 4),  "top left"  ,0.35f, 1.2f));
            tiles.Add(new Tile(554,  getTileRectangle(15, 5),  "top right"  ,0.35f, 1.2f));
            tiles.Add(new Tile(555,  getTileRectangle(21, 6),  "bottom right"  ,0.35f, 1.2f));
            tiles.Add(new Tile(556,  getTileRectangle(21, 7),  "left bottom"  ,0.35f, 1.2f));

            // Ids 561 to 563 pass a different first extra value, 0.22f, with the same 1.2f.
            tiles.Add(new Tile(561,  getTileRectangle(7, 10),  "top"  ,0.22f, 1.2f));
            tiles.Add(new Tile(562,  getTileRectangle(8, 10),  "top"  ,0.22f, 1.2f));
            tiles.Add(new Tile(563,  getTileRectangle(9, 10),  "top"  ,0.22f, 1.2f));

            // Ids 564 to 575 use column 13 and 14 cells in rows 9 to 13 and are added out of
            // numeric order; sorting puts them in place.
            tiles.Add(new Tile(564,  getTileRectangle(13, 9),  "none"));
            tiles.Add(new Tile(568,  getTileRectangle(14, 10),  "none"));
            tiles.Add(new Tile(569,  getTileRectangle(14, 11),  "none"));
            tiles.Add(new Tile(570,  getTileRectangle(14, 12),  "none"));
            tiles.Add(new Tile(571,  getTileRectangle(14, 13),  "none"));
            tiles.Add(new Tile(572,  getTileRectangle(13, 13),  "none"));
            tiles.Add(new Tile(573,  getTileRectangle(13, 12),  "none"));
            tiles.Add(new Tile(574,  getTileRectangle(13, 11),  "none"));
            tiles.Add(new Tile(575,  getTileRectangle(13, 10),  "none"));

            tiles.Add(new Tile(565,  getTileRectangle(10, 11),  "none"));
            tiles.Add(new Tile(566,  getTileRectangle(11, 11),  "none"));
            tiles.Add(new Tile(567,  getTileRectangle(12, 11),  "none"));

            // Ids 557 to 560 reuse the cells of 509, 506, 524 and 501 with "none" while keeping
            // that set's extra pair.
            tiles.Add(new Tile(557,  getTileRectangle(21, 1),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(558,  getTileRectangle(19, 1),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(559,  getTileRectangle(20, 2),  "none"   ,0.35f, 1.2f));
            tiles.Add(new Tile(560,  getTileRectangle(16, 1),  "none"   ,0.35f, 1.2f));

            // Ids 601 to 656 repeat the 501 layout eight rows lower (id 604 at (19, 8) against 504
            // at (19, 0)), with the extra pair 1.1f and 0.8f.
            tiles.Add(new Tile(601,   getTileRectangle(16, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(602,   getTileRectangle(15, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(603,   getTileRectangle(17, 9),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(604,   getTileRectangle(19, 8),  "top left", 1.1f, 0.8f));
            tiles.Add(new Tile(605,  getTileRectangle(20, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(606,   getTileRectangle(19, 9),  "left", 1.1f, 0.8f));

            tiles.Add(new Tile(607,   getTileRectangle(21, 8),  "top right", 1.1f, 0.8f));
            tiles.Add(new Tile(608,  getTileRectangle(21, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(609,   getTileRectangle(21, 9),  "right", 1.1f, 0.8f));

            tiles.Add(new Tile(610,  getTileRectangle(16, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(611,  getTileRectangle(15, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(612,  getTileRectangle(17, 10),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(613,  getTileRectangle(16, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(614,  getTileRectangle(15, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(615,  getTileRectangle(17, 11),  "none", 1.1f, 0.8f));
       
            tiles.Add(new Tile(616,  getTileRectangle(16, 8),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(617,  getTileRectangle(15, 8),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(618,  getTileRectangle(17, 8),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(619,  getTileRectangle(18, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(620,  getTileRectangle(18, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(621,  getTileRectangle(18, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(622,  getTileRectangle(18, 8),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(623,  getTileRectangle(19, 10),  "left bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(624,  getTileRectangle(20, 10),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(625,  getTileRectangle(21, 10),  "bottom right", 1.1f, 0.8f));

            tiles.Add(new Tile(626,  getTileRectangle(20, 8),  "left right", 1.1f, 0.8f));
            tiles.Add(new Tile(627,  getTileRectangle(20, 9),  "top bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(628,  getTileRectangle(18, 12),  "top right bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(629,  getTileRectangle(18, 13),  "left top right", 1.1f, 0.8f));
            tiles.Add(new Tile(630,  getTileRectangle(19, 12),  "left bottom right", 1.1f, 0.8f));
            tiles.Add(new Tile(631,  getTileRectangle(19, 13),  "top left bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(632,  getTileRectangle(19, 11),  "top left bottom right", 1.1f, 0.8f));

            tiles.Add(new Tile(633,  getTileRectangle(20, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(634,  getTileRectangle(21, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(635,  getTileRectangle(20, 13),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(636,  getTileRectangle(21, 13),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(637,  getTileRectangle(16, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(638,  getTileRectangle(17, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(639,  getTileRectangle(16, 13),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(640,  getTileRectangle(17, 13),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(641,  getTileRectangle(15, 14),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(642,  getTileRectangle(16, 14),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(643,  getTileRectangle(17, 14),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(644,  getTileRectangle(15, 15),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(645,  getTileRectangle(16, 15),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(646,  getTileRectangle(17, 15),  "bottom", 1.1f, 0.8f));

            tiles.Add(new Tile(647,  getTileRectangle(18, 14),  "right", 1.1f, 0.8f));
            tiles.Add(new Tile(648,  getTileRectangle(19, 14),  "right", 1.1f, 0.8f));
            tiles.Add(new Tile(649,  getTileRectangle(20, 14),  "right", 1.1f, 0.8f));

            tiles.Add(new Tile(650,  getTileRectangle(18, 15),  "left", 1.1f, 0.8f));
            tiles.Add(new Tile(651,  getTileRectangle(19, 15),  "left", 1.1f, 0.8f));
            tiles.Add(new Tile(652,  getTileRectangle(20, 15),  "left", 1.1f, 0.8f));

            tiles.Add(new Tile(653,  getTileRectangle(15, 12),  "top left", 1.1f, 0.8f));
            tiles.Add(new Tile(654,  getTileRectangle(15, 13),  "top right", 1.1f, 0.8f));
            tiles.Add(new Tile(655,  getTileRectangle(21, 14),  "bottom right", 1.1f, 0.8f));
            tiles.Add(new Tile(656,  getTileRectangle(21, 15),  "left bottom", 1.1f, 0.8f));

            // Ids 661 to 672 use cells in columns 10 to 12, rows 12 to 15, without extra values.
            tiles.Add(new Tile(661,  getTileRectangle(10, 12),  "none"));
            tiles.Add(new Tile(662,  getTileRectangle(11, 12),  "none"));
            tiles.Add(new Tile(663,  getTileRectangle(12, 12),  "none"));

            tiles.Add(new Tile(664,  getTileRectangle(11, 14),  "none"));
            tiles.Add(new Tile(665,  getTileRectangle(11, 13),  "none"));
            tiles.Add(new Tile(666,  getTileRectangle(12, 13),  "none"));
            tiles.Add(new Tile(667,  getTileRectangle(12, 14),  "none"));
            tiles.Add(new Tile(668,  getTileRectangle(12, 15),  "none"));
            tiles.Add(new Tile(669,  getTileRectangle(11, 15),  "none"));
            tiles.Add(new Tile(670,  getTileRectangle(10, 15),  "none"));
            tiles.Add(new Tile(671,  getTileRectangle(10, 14),  "none"));
            tiles.Add(new Tile(672,  getTileRectangle(10, 13),  "none"));

            // Ids 657 to 660 reuse the cells of 609, 606, 624 and 601 with "none", keeping the
            // 1.1f and 0.8f pair.
            tiles.Add(new Tile(657,  getTileRectangle(21, 9),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(658,  getTileRectangle(19, 9),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(659,  getTileRectangle(20, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(660,  getTileRectangle(16, 9),  "none", 1.1f, 0.8f));

            // Ids 701 to 756 repeat the 601 layout seven columns right (id 701 at (23, 9) against
            // 601 at (16, 9)), again with 1.1f and 0.8f.
            tiles.Add(new Tile(701,   getTileRectangle(23, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(702,   getTileRectangle(22, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(703,   getTileRectangle(24, 9),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(704,   getTileRectangle(26, 8),  "top left", 1.1f, 0.8f));
            tiles.Add(new Tile(705,  getTileRectangle(27, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(706,   getTileRectangle(26, 9),  "left", 1.1f, 0.8f));

            tiles.Add(new Tile(707,   getTileRectangle(28, 8),  "top right", 1.1f, 0.8f));
            tiles.Add(new Tile(708,  getTileRectangle(28, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(709,   getTileRectangle(28, 9),  "right", 1.1f, 0.8f));

            tiles.Add(new Tile(710,  getTileRectangle(23, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(711,  getTileRectangle(22, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(712,  getTileRectangle(24, 10),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(713,  getTileRectangle(23, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(714,  getTileRectangle(22, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(715,  getTileRectangle(24, 11),  "none", 1.1f, 0.8f));
       
            tiles.Add(new Tile(716,  getTileRectangle(23, 8),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(717,  getTileRectangle(22, 8),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(718,  getTileRectangle(24, 8),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(719,  getTileRectangle(25, 9),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(720,  getTileRectangle(25, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(721,  getTileRectangle(25, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(722,  getTileRectangle(25, 8),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(723,  getTileRectangle(26, 10),  "left bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(724,  getTileRectangle(27, 10),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(725,  getTileRectangle(28, 10),  "bottom right", 1.1f, 0.8f));

            tiles.Add(new Tile(726,  getTileRectangle(27, 8),  "left right", 1.1f, 0.8f));
            tiles.Add(new Tile(727,  getTileRectangle(27, 9),  "top bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(728,  getTileRectangle(25, 12),  "top right bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(729,  getTileRectangle(25, 13),  "left top right", 1.1f, 0.8f));
            tiles.Add(new Tile(730,  getTileRectangle(26, 12),  "left bottom right", 1.1f, 0.8f));
            tiles.Add(new Tile(731,  getTileRectangle(26, 13),  "top left bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(732,  getTileRectangle(26, 11),  "top left bottom right", 1.1f, 0.8f));

            tiles.Add(new Tile(733,  getTileRectangle(27, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(734,  getTileRectangle(28, 11),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(735,  getTileRectangle(27, 13),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(736,  getTileRectangle(28, 13),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(737,  getTileRectangle(23, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(738,  getTileRectangle(24, 12),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(739,  getTileRectangle(23, 13),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(740,  getTileRectangle(24, 13),  "none", 1.1f, 0.8f));

            tiles.Add(new Tile(741,  getTileRectangle(22, 14),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(742,  getTileRectangle(23, 14),  "top", 1.1f, 0.8f));
            tiles.Add(new Tile(743,  getTileRectangle(24, 14),  "top", 1.1f, 0.8f));

            tiles.Add(new Tile(744,  getTileRectangle(22, 15),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(745,  getTileRectangle(23, 15),  "bottom", 1.1f, 0.8f));
            tiles.Add(new Tile(746,  getTileRectangle(24, 15),  "bottom", 1.1f, 0.8f));

            tiles.Add(new Tile(747,  getTileRectangle(25, 14),  "right", 1.1f, 0.8f));
            tiles.Add(new Tile(748,  getTileRectangle(26, 14),  "right", 1.1f, 0.8f));
            tiles.Add(new Tile(749,  getTileRectangle(27, 14),  "right", 1.1f, 0.8f));

            tiles.Add(new Tile(750,  getTileRectangle(25, 15),  "left", 1.1f, 0.8f));
            tiles.Add(new Tile(751,  getTileRectangle(26, 15),  "left", 1.1f, 0.8f));
            tiles.Add(new Tile(752,  getTileRectangle(27, 15),  "left", 1.1f, 0.8f));

            tiles.Add(new Tile(753,  getTileRectangle(22, 12),  "top left", 1.1f, 0.8f));
            tiles.Add(new Tile(754,  getTileRectangle(22, 13),  "top right", 1.1f, 0.8f));
            tiles.Add(new Tile(755,  getTileRectangle(28, 14),  "bottom right", 1.1f, 0.8f));
            tiles.Add(new Tile(756,  getTileRectangle(28, 15),  "left bottom", 1.1f, 0.8f));

            // Ids 761 to 772 use columns 7 to 9, rows 12 to 15, without extra values.
            tiles.Add(new Tile(761,  getTileRectangle(7, 12),  "none"));
            tiles.Add(new Tile(762,  getTileRectangle(8, 12),  "none"));
            tiles.Add(new Tile(763,  getTileRectangle(9, 12),  "none"));

            tiles.Add(new Tile(764,  getTileRectangle(8, 14),  "none"));
            tiles.Add(new Tile(765,  getTileRectangle(8, 13),  "none"));
            tiles.Add(new Tile(766,  getTileRectangle(9, 13),  "none"));
            tiles.Add(new Tile(767,  getTileRectangle(9, 14),  "none"));
            tiles.Add(new Tile(768,  getTileRectangle(9, 15),  "none"));
            tiles.Add(new Tile(769,  getTileRectangle(8, 15),  "none"));
            tiles.Add(new Tile(770,  getTileRectangle(7, 15),  "none"));
            tiles.Add(new Tile(771,  getTileRectangle(7, 14),  "none"));
            tiles.Add(new Tile(772,  getTileRectangle(7, 13),  "none"));

            // Ids 757 to 760 reuse the cells of 709, 706, 724 and 701 with "none".
            tiles.Add(new Tile(757,  getTileRectangle(28, 9),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(758,  getTileRectangle(26, 9),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(759,  getTileRectangle(27, 10),  "none", 1.1f, 0.8f));
            tiles.Add(new Tile(760,  getTileRectangle(23, 9),  "none", 1.1f, 0.8f));
        
            // Ids 50 to 62 share a few cells in rows 8 and 9. Ids 50 and 53 both draw (1, 9) but
            // differ in side string, and (0, 9) serves ids 51, 54, 59 and 61 with "left", "top
            // left", "none" and "top".
            tiles.Add(new Tile(50,  getTileRectangle(1, 9),  "none"));
            tiles.Add(new Tile(51,  getTileRectangle(0, 9),  "left"));
            tiles.Add(new Tile(52,  getTileRectangle(2, 9),  "right"));

            tiles.Add(new Tile(53,  getTileRectangle(1, 9),  "top"));
            tiles.Add(new Tile(54,  getTileRectangle(0, 9),  "top left"));
            tiles.Add(new Tile(55,  getTileRectangle(2, 9),  "top right"));
        
            tiles.Add(new Tile(56,  getTileRectangle(1, 8),  "none"));
            tiles.Add(new Tile(57,  getTileRectangle(0, 8),  "none"));
            tiles.Add(new Tile(58,  getTileRectangle(2, 8),  "none"));

            tiles.Add(new Tile(59,  getTileRectangle(0, 9),  "none"));
            tiles.Add(new Tile(60,  getTileRectangle(2, 9),  "none"));

            tiles.Add(new Tile(61,  getTileRectangle(0, 9),  "top"));
            tiles.Add(new Tile(62,  getTileRectangle(2, 9),  "top"));

            // Ids 63 to 70 use columns 3 to 5 in rows 8 to 11, all with "none".
            tiles.Add(new Tile(63,  getTileRectangle(4, 9),  "none"));
            tiles.Add(new Tile(64,  getTileRectangle(4, 8),  "none"));
            tiles.Add(new Tile(65,  getTileRectangle(5, 9),  "none"));
            tiles.Add(new Tile(66,  getTileRectangle(5, 8),  "none"));
        
            tiles.Add(new Tile(67,  getTileRectangle(3, 8),  "none"));
            tiles.Add(new Tile(68,  getTileRectangle(3, 9),  "none"));
            tiles.Add(new Tile(69,  getTileRectangle(3, 11),  "none"));
            tiles.Add(new Tile(70,  getTileRectangle(3, 10),  "none"));

            // Ids 90 to 110 follow the same reuse pattern on rows 10 to 13. Cell (0, 13) serves
            // ids 91 and 99, (0, 11) serves ids 94 and 101, and (0, 10) serves ids 97 and 103.
            tiles.Add(new Tile(90,  getTileRectangle(1, 13),  "none"));
            tiles.Add(new Tile(91,  getTileRectangle(0, 13),  "left"));
            tiles.Add(new Tile(92,  getTileRectangle(2, 13),  "right"));

            tiles.Add(new Tile(93,  getTileRectangle(1, 11),  "none"));
            tiles.Add(new Tile(94,  getTileRectangle(0, 11),  "left"));
            tiles.Add(new Tile(95,  getTileRectangle(2, 11),  "right"));

            tiles.Add(new Tile(96,  getTileRectangle(1, 10),  "top"));
            tiles.Add(new Tile(97,  getTileRectangle(0, 10),  "top left"));
            tiles.Add(new Tile(98,  getTileRectangle(2, 10),  "top right"));

            tiles.Add(new Tile(99,  getTileRectangle(0, 13),  "none"));
            tiles.Add(new Tile(100,  getTileRectangle(2, 13),  "none"));

            tiles.Add(new Tile(101,  getTileRectangle(0, 11),  "none"));
            tiles.Add(new Tile(102,  getTileRectangle(2, 11),  "none"));

            tiles.Add(new Tile(103,  getTileRectangle(0, 10),  "top"));
            tiles.Add(new Tile(104,  getTileRectangle(2, 10),  "top"));

            tiles.Add(new Tile(105,  getTileRectangle(4, 13),  "none"));
            tiles.Add(new Tile(106,  getTileRectangle(4, 12),  "none"));
            tiles.Add(new Tile(107,  getTileRectangle(5, 13),  "none"));
            tiles.Add(new Tile(108,  getTileRectangle(5, 12),  "none"));

            tiles.Add(new Tile(109,  getTileRectangle(4, 11),  "none"));
            tiles.Add(new Tile(110,  getTileRectangle(4, 10),  "top"));

            
            // Ids 201 to 208 use row 8 cells in columns 8 to 14, all with "top" except id 205,
            // which comes from row 9.
            tiles.Add(new Tile(201,   getTileRectangle(8, 8),  "top"));
            tiles.Add(new Tile(202,   getTileRectangle(10, 8),  "top"));
            tiles.Add(new Tile(203,   getTileRectangle(11, 8),  "top"));
       
            tiles.Add(new Tile(204,   getTileRectangle(9, 8),  "top"));
            tiles.Add(new Tile(205,  getTileRectangle(9, 9),  "none"));
            tiles.Add(new Tile(206,   getTileRectangle(12, 8),  "top"));

            tiles.Add(new Tile(207,   getTileRectangle(13, 8),  "top"));
            tiles.Add(new Tile(208,   getTileRectangle(14, 8),  "top"));

            // Ids 250 to 252 stack down column 7; only the first includes "top".
            tiles.Add(new Tile(250,   getTileRectangle(7, 2),  "top left right"));
            tiles.Add(new Tile(251,   getTileRectangle(7, 3),  "left right"));
            tiles.Add(new Tile(252,   getTileRectangle(7, 4),  "left right"));

            // Ids 300 to 339 are a mixed set; apart from 330 to 337 they use the short constructor
            // with "none".
            tiles.Add(new Tile(300,  getTileRectangle(7, 1),  "none"));
            tiles.Add(new Tile(301,  getTileRectangle(7, 6),  "none"));
            tiles.Add(new Tile(302,  getTileRectangle(7, 5),  "none"));
            tiles.Add(new Tile(303,  getTileRectangle(7, 8),  "none"));
            tiles.Add(new Tile(304,  getTileRectangle(7, 9),  "none"));
            tiles.Add(new Tile(305,  getTileRectangle(8, 9),  "none"));
            tiles.Add(new Tile(306,  getTileRectangle(7, 7),  "none"));

            tiles.Add(new Tile(310,  getTileRectangle(5, 10),  "none"));
            tiles.Add(new Tile(311,  getTileRectangle(6, 10),  "none"));
            tiles.Add(new Tile(312,  getTileRectangle(5, 11),  "none"));
            tiles.Add(new Tile(313,  getTileRectangle(6, 11),  "none"));

            tiles.Add(new Tile(320,  getTileRectangle(0, 14),  "none"));
            tiles.Add(new Tile(321,  getTileRectangle(0, 15),  "none"));
            tiles.Add(new Tile(322,  getTileRectangle(1, 14),  "none"));
            tiles.Add(new Tile(323,  getTileRectangle(1, 15),  "none"));
            tiles.Add(new Tile(324,  getTileRectangle(2, 14),  "none"));
            tiles.Add(new Tile(325,  getTileRectangle(2, 15),  "none"));

            // Ids 330 to 337 use the constructor that takes a bool and an int, here true and 3,
            // covering the 2 by 4 block of columns 3 to 6 in rows 14 and 15.
            tiles.Add(new Tile(330,  getTileRectangle(3, 14),  "none", true, 3));
            tiles.Add(new Tile(331,  getTileRectangle(4, 14),  "none", true, 3));
            tiles.Add(new Tile(332,  getTileRectangle(5, 14),  "none", true, 3));
            tiles.Add(new Tile(333,  getTileRectangle(6, 14),  "none", true, 3));
            tiles.Add(new Tile(334,  getTileRectangle(3, 15),  "none", true, 3));
            tiles.Add(new Tile(335,  getTileRectangle(4, 15),  "none", true, 3));
            tiles.Add(new Tile(336,  getTileRectangle(5, 15),  "none", true, 3));
            tiles.Add(new Tile(337,  getTileRectangle(6, 15),  "none", true, 3));


            tiles.Add(new Tile(338,  getTileRectangle(6, 8),  "none"));
            tiles.Add(new Tile(339,  getTileRectangle(6, 9),  "none"));

            // Ids 1000 and 1001 are built without an atlas rectangle and differ only in their
            // second argument. Update reads the rectangle of id 1000 for the fluid animation, so
            // that id must stay in the list or the Find there yields no tile.
            tiles.Add(new Tile(1000, true, true, 0.45f, false, 0));
            tiles.Add(new Tile(1001, true, false, 0.45f, false, 0));

            // Sorts by ascending id so index 0 holds the lowest id, 0. List.Sort is not stable, so
            // if two entries ever shared an id, their relative order, and which one listIds ends
            // up pointing at, would not be fixed.
            tiles.Sort(delegate(Tile x, Tile y) {
                return x.id.CompareTo(y.id);
            });

            // The size 4096 bounds the id range. Any id of 4096 or more, or below 0, throws
            // IndexOutOfRangeException here and in getTile. The highest id registered is 1001.
            listIds = new int[4096];

            int i = 0;

            // Writes each tile's sorted position under its id. Trace: ids 0 to 70 are contiguous,
            // so they land at indices 0 to 70, and id 83, the next one, gets index 71, so
            // listIds[83] is 71. A duplicate id would overwrite the earlier slot with the later
            // index.
            foreach (Tile tile in tiles)
            {
                listIds[tile.id] = i;

                i++;
            }

            // Read after the list is built; DrawTile multiplies both the destination position and
            // the sprite size by it.
            scale = Game1.screenScale;
        }

        /// <summary>
        /// Replaces only the atlas. waterTexture and waterSurfaceTexture keep whatever the named
        /// overload last loaded, and stay unassigned if that overload was never called.
        /// </summary>
        public void setTileSet(Texture2D texture)
        {
            tileTexture = texture;
        }

        /// <summary>
        /// Loads the atlas and both fluid textures for a named tile set through
        /// MyTextures.loadTexture. "default" and "default_night" differ only in the atlas and share
        /// the water textures. "cyber_map" and "cyber_map_night" load identical textures. Any other
        /// name changes nothing, so the previous textures stay in place.
        /// </summary>
        public void setTileSet(GraphicsDevice g, string tileSetName)
        {
            if (tileSetName == "default")
            {
                this.tileTexture = MyTextures.loadTexture(g, MyTextures.defaultMapPath);
                this.waterTexture = MyTextures.loadTexture(g, MyTextures.defaultWaterPath);
                this.waterSurfaceTexture = MyTextures.loadTexture(g, MyTextures.defaultWaterSurfacePath);
            }
            else if (tileSetName == "default_night")
            {
                this.tileTexture = MyTextures.loadTexture(g, MyTextures.defaultMapNightPath);
                this.waterTexture = MyTextures.loadTexture(g, MyTextures.defaultWaterPath);
                this.waterSurfaceTexture = MyTextures.loadTexture(g, MyTextures.defaultWaterSurfacePath);
            }
            else if (tileSetName == "cyber_map" || tileSetName == "cyber_map_night")
            {
                this.tileTexture = MyTextures.loadTexture(g, MyTextures.cyberMapPath);
                this.waterTexture = MyTextures.loadTexture(g, MyTextures.cyberWaterPath); 
                this.waterSurfaceTexture = MyTextures.loadTexture(g, MyTextures.cyberWaterSurfacePath); 
            }
        }

        /// <summary>
        /// Converts a grid cell to its pixel rectangle in the atlas by multiplying both coordinates
        /// by 32. Example: (3, 5) gives Rectangle(96, 160, 32, 32).
        /// </summary>
        public Rectangle getTileRectangle(int x, int y) 
        {
            return new Rectangle(32 * x, 32 * y, 32, 32);
        }

        /// <summary>
        /// Two array reads and no search: listIds gives the index, and tiles gives the entry. An id
        /// within 0..4095 that was never registered returns tile 0 rather than failing; an id
        /// outside that range throws.
        /// </summary>
        public Tile getTile(int tileId) 
        {
            return tiles[listIds[tileId]];
        }

        /// <summary>
        /// Should run once per frame before DrawTile so that fluidRect matches the current
        /// animation frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Accumulates real elapsed seconds, so animation speed follows wall-clock time rather
            // than the number of updates.
            fluidAnimationTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
        
            // Strict comparison: a timer sitting exactly at the threshold waits one more update
            // before stepping.
            if (fluidAnimationTimer > fluidAnimationTimerThr) 
            {
                fluidAnimationTimer = 0;
                fluidAnimationStep++;

                 // Wraps after frame 7 back to frame 0.
                 if (fluidAnimationStep >= numerOfFluidTiles) 
                        fluidAnimationStep = 0;
            }

            // Rebuilt on every call from tile 1000's own rectangle rather than advanced in place,
            // so the frame offset never accumulates. Rectangle is a struct, so editing fluid
            // leaves the stored tile unchanged. Find scans the list linearly on each update.
            Rectangle fluid = tiles.Find(x => x.id == 1000).rectangle;
            // Moves down one 32-pixel frame per step; for example, step 3 adds 96 to Y.
            fluid.Y += fluidAnimationStep * 32;
            fluidRect = fluid;
        }

        /// <summary>
        /// Draws one tile. position is in tile units and offset in unscaled pixels, and the
        /// destination is (position * 32 - offset) * scale. Example: position (3, 2), offset (16,
        /// 0) and scale 2 give ((96 - 16) * 2, 64 * 2) = (160, 128). The sprite is scaled by the
        /// same factor, so neighbouring tiles stay edge to edge.
        /// </summary>
        public void DrawTile(SpriteBatch sb, int tileId, Vector2 position, Vector2 offset)
        {
            // Unregistered ids fall back to tile 0 through getTile; ids out of range throw before
            // anything is drawn.
            Tile tile = getTile(tileId);

            if (!tile.isFluid) 
            {
                // Ordinary tiles are drawn untinted from the atlas with rotation 0, origin zero
                // and layer depth 0.
                sb.Draw(tileTexture, 
                    (position * 32f - offset) * scale, 
                    tile.rectangle, 
                    Color.White, 
                    0,
                    Vector2.Zero,
                    scale,
                    SpriteEffects.None, 
                    0
                );
            }
            else 
            {
                // Surface and body fluids share fluidRect and the same position math; only the
                // source texture differs.
                if (tile.isFluidSurface) 
                {
                    // The float Color constructor clamps each channel to 0..1, so the 255f values
                    // act as full intensity and only the alpha, taken from the tile's
                    // fluidTransparncy, varies.
                    sb.Draw(waterSurfaceTexture, 
                        (position * 32f - offset) * scale, 
                        fluidRect, 
                        new Color(255f, 255f, 255f, tile.fluidTransparncy), 
                        0,
                        Vector2.Zero, 
                        scale,
                        SpriteEffects.None, 
                        0
                    );
                }
                else 
                {
                    // Same call as the surface branch, but sampling waterTexture.
                    sb.Draw(waterTexture, 
                        (position * 32f - offset) * scale, 
                        fluidRect, 
                        new Color(255f, 255f, 255f, tile.fluidTransparncy), 
                        0,
                        Vector2.Zero, 
                        scale,
                        SpriteEffects.None, 
                        0
                    );
                }  
            }
        }
    }
}
