/*
 * Runs one world map screen: it keeps the world's levels, walks a player figure along waypoints
 * between level markers, lets the map be dragged and the neighbouring worlds be reached through
 * arrow buttons, and starts a Level, after which Update and Draw are handed to that Level while
 * isPlayLevel is true. Progress lives in Game1.gameData.playerData, keyed by worldId and level id,
 * and is saved through Game1.gameData.SaveGame. The constructor makes sure a world record exists.
 * setMap and setLevels must run before Update or Draw, since the selected level, the start
 * position and the map bounds come from them. Playability is re-evaluated by setNeededTotalScore
 * and whenever a neighbouring world's arrow switches to this world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace MoneyRunner
{
	/// <summary>
	/// One world map: level markers, the walking figure, the HUD frames, and the level that is
	/// currently being played.
	/// </summary>
	public class World
	{
		private const bool DEBUG = false;

		public int worldId { get; private set; }

		public List<WorldLevel> worldLevels { get; private set; }

		/// <summary>
		/// Chooses between level mode and map mode in Update, Draw and drawInterface; startLevel
		/// sets it, and gameOverLevel and finnishLevel clear it.
		/// </summary>
		public bool isPlayLevel;
		/// <summary>
		/// Starts as a Level with id 0, and loadLevel replaces it each time a level starts.
		/// </summary>
		public Level level { get; private set; }

		private Texture2D map;
		private Rectangle mapRectangle;
		/// <summary>
		/// Top-left corner of the visible map area in unscaled map pixels; Update clamps it to the
		/// map bounds.
		/// </summary>
		private Vector2 drawOffset;
		private Rectangle screenRectangle;
		/// <summary>
		/// Screen size in map pixels, for example 1920 wide at scale 2 gives 960; it is used as the
		/// size of the map source rectangle.
		/// </summary>
		private Rectangle downscaledScreenRectangle;
		/// <summary>
		/// Read once from Game1.screenScale, so all layout rectangles built in the constructor use
		/// the scale of that moment.
		/// </summary>
		private float scale;

		public int selectedLevelId { get; private set; }

		/// <summary>
		/// True while the figure walks; it blocks new selections and starting the selected level.
		/// </summary>
		private bool isMoveToPosition;
		/// <summary>
		/// Figure position in unscaled map pixels; setLevels puts it on the first level.
		/// </summary>
		private Vector2 currentPlayerPosition;
		/// <summary>
		/// One of "up", "down", "left" or "right"; Draw picks the sprite sheet from it and falls
		/// back to the down sheet.
		/// </summary>
		private string playerDirection;

		/// <summary>
		/// Cycles 1 to 4 once running; it is 0 only before the first tick.
		/// </summary>
		private int animationIndex;
		private float animationCountTime;
		private float animationTriggerTimer = 0.25f;
		/// <summary>
		/// Offset and size of the figure relative to its position, in map pixels: 4 right and 18
		/// up, 24 by 48.
		/// </summary>
		private Rectangle playerRect = new Rectangle(4, -18, 24, 48);
		/// <summary>
		/// One 24 by 48 frame of the sprite sheet; Draw shifts X to pick the frame.
		/// </summary>
		private Rectangle playerBox = new Rectangle(0, 0, 24, 48);
		/// <summary>
		/// Queue of points still to reach; index 0 is the current target.
		/// </summary>
		private List<WayPoint> currentPlayerMovements = new List<WayPoint>();

		/// <summary>
		/// Both neighbour ids use -1 for no neighbour, and then the matching arrow is neither drawn
		/// nor handled.
		/// </summary>
		public int nextWorldId { get; private set; }
		public int prevWorldId { get; private set; }

		public int neededTotalScore { get; private set; }
		/// <summary>
		/// Id of the first entry given to setLevels; checkLevels makes it available whenever the
		/// world is playable.
		/// </summary>
		public int firstLevelId { get; private set; }

		public bool isPlayable { get; private set; }

		/// <summary>
		/// Sum of every level's maxScore, shown as the denominator of the world score.
		/// </summary>
		public int totalAvailableScore { get; private set; }

		public Vector2 heartCountPos { get; private set; }
		public Vector2 premiumCountPos { get; private set; }

		public Rectangle drawHeartRectangle { get; private set; }
		public Rectangle drawPremiumRect { get; private set; }

		public int touchId { get; private set; }

		/// <summary>
		/// Id of the touch last pressed while not dragging; only this touch can start, continue or
		/// end a drag.
		/// </summary>
		public int moveMapTouchId { get; private set; }

		/// <summary>
		/// While true, touches only pan the map and no tap selects a level or presses an arrow.
		/// </summary>
		public bool isMoveMap { get; private set; }

		public Vector2 firstClickVector { get; private set; }

		public Vector2 lastTouchVector { get; private set; }

		public Rectangle leftButtonRect { get; private set; }

		public Rectangle rightButtonRect { get; private set; }

		#region HUD

		public Rectangle drawGoldenHeartFrame { get; private set; }
		public Rectangle drawGoldenHeartIcon { get; private set; }
		public Vector2 drawGoldenHeartTextPos { get; private set; }

		public Rectangle drawMoneyFrame { get; private set; }
		public Rectangle drawMoneyIcon { get; private set; }
		public Vector2 drawMoneyTextPos { get; private set; }

		public Rectangle drawWorldScoreFrame { get; private set; }
		public Rectangle drawWorldScoreIcon { get; private set; }
		public Vector2 drawWorldScoreTextPos { get; private set; }

		public Rectangle drawPremiumFrame { get; private set; }
		public Rectangle drawPremiumIcon { get; private set; }
		public Vector2 drawPremiumTextPos { get; private set; }

		#endregion

		public World (int id)
		{
			worldId = id;

			level = new Level (0);
			worldLevels = new List<WorldLevel> ();
			nextWorldId = -1;
			prevWorldId = -1;

			scale = Game1.screenScale;
			screenRectangle = new Rectangle (0, 0, (int)Game1.screenWidth, (int)Game1.screenHeight);
			downscaledScreenRectangle = new Rectangle (0, 0, (int)(Game1.screenWidth / scale), (int)(Game1.screenHeight / scale));

			isPlayable = false;

			drawHeartRectangle = new Rectangle ((int)(Game1.screenWidth - 32 * scale), (int)(32 * scale), (int)(32 * scale), (int)(32 * scale));
			heartCountPos = new Vector2 ((int)(Game1.screenWidth - 32 * scale), (int)(32 * scale));

			Rectangle premiumRect = drawHeartRectangle;
			premiumRect.X = (int)(Game1.screenWidth - 32 * scale);
			premiumRect.Y = (int)(72 * scale);
			drawPremiumRect = premiumRect;
			premiumCountPos = new Vector2 (drawPremiumRect.X, drawPremiumRect.Y);

			// The arrows are drawn at twice the texture size times scale, 16 scaled pixels in from
			// each side; arrowY centres them vertically, because the /2 and *2 cancel and leave
			// half the doubled height.
			Rectangle arrowBounds = MyTextures.mapArrowLeft.Bounds;
			int arrowY = (int)(screenRectangle.Height / 2 - arrowBounds.Height * scale / 2f * 2f);
			leftButtonRect = new Rectangle ((int)(16 * scale), arrowY, (int)(arrowBounds.Width * scale * 2f), (int)(arrowBounds.Height * scale * 2f));
			rightButtonRect = new Rectangle ((int)(screenRectangle.Width - 16 * scale - arrowBounds.Width * scale * 2f), arrowY, (int)(arrowBounds.Width * scale * 2f), (int)(arrowBounds.Height * scale * 2f));

			// The HUD frames are laid out right to left in unscaled units, starting 100 from the
			// right edge and moving 110 further left each time: heart, world score, money,
			// premium. At width 1920 and scale 2 the frames start at 860, 750, 640 and 530, times
			// 2 on screen; each icon sits 2 units up and left of its frame, and the text 18 units
			// right.
			Vector2 framePosition = new Vector2 (screenRectangle.Width / scale - 100, 6);
			drawGoldenHeartFrame = new Rectangle ((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(95 * scale), (int)(13 * scale));
			drawGoldenHeartIcon = new Rectangle ((int)((framePosition.X - 2) * scale), (int)((framePosition.Y - 2) * scale), (int)(16 * scale), (int)(16 * scale));
			drawGoldenHeartTextPos = new Vector2 ((framePosition.X + 18) * scale, (framePosition.Y + 0.25f) * scale);

			framePosition.X -= 110;

			drawWorldScoreFrame = new Rectangle ((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(95 * scale), (int)(13 * scale));
			drawWorldScoreIcon = new Rectangle ((int)((framePosition.X - 2) * scale), (int)((framePosition.Y - 2) * scale), (int)(16 * scale), (int)(16 * scale));
			drawWorldScoreTextPos = new Vector2 ((framePosition.X + 18) * scale, (framePosition.Y + 0.25f) * scale);

			framePosition.X -= 110;

			drawMoneyFrame = new Rectangle ((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(95 * scale), (int)(13 * scale));
			drawMoneyIcon = new Rectangle ((int)((framePosition.X - 2) * scale), (int)((framePosition.Y - 2) * scale), (int)(16 * scale), (int)(16 * scale));
			drawMoneyTextPos = new Vector2 ((framePosition.X + 18) * scale, (framePosition.Y + 0.25f) * scale);

			framePosition.X -= 110;

			drawPremiumFrame = new Rectangle ((int)(framePosition.X * scale), (int)(framePosition.Y * scale), (int)(95 * scale), (int)(13 * scale));
			drawPremiumIcon = new Rectangle ((int)((framePosition.X - 2) * scale), (int)((framePosition.Y - 2) * scale), (int)(16 * scale), (int)(16 * scale));
			drawPremiumTextPos = new Vector2 ((framePosition.X + 18) * scale, (framePosition.Y + 0.25f) * scale);

			// Creates and saves the world record on first use, so later getWorldData calls on this
			// world find it.
			if (Game1.gameData.playerData.getWorldData (worldId) == null) {
				Game1.gameData.playerData.addWorldData (new WorldData (worldId));
				Game1.gameData.SaveGame ();
			}

			// At this point neededTotalScore is 0 and there is no previous world;
			// setNeededTotalScore evaluates again with the real threshold.
			checkIfMapCanPlayed ();
		}

		/// <summary>
		/// Fills the waypoint queue from the selected level to wl and starts the walk; calls made
		/// while a walk is running are ignored.
		/// </summary>
		public void selectLevel (WorldLevel wl)
		{
			if (!isMoveToPosition) {
				int moveLevelId = wl.levelId;
				int currentLevelId = selectedLevelId;

				currentPlayerMovements.Clear ();

				// Reselecting the current level queues no movement, but the level record below is
				// still ensured.
				if (selectedLevelId != wl.levelId) {
					// Forward: start at the level after the current one and append each level's
					// waypoints up to and including the target, so a level's waypoints lead into
					// it. For the chain 1→2→3 moving from 1 to 3, the queue is wp(2) then wp(3).
					if (moveLevelId > selectedLevelId) {
						currentLevelId = worldLevels.Find (x => x.levelId == currentLevelId).nextLevelId;
						while (currentLevelId != moveLevelId) {
							currentPlayerMovements.AddRange (worldLevels.Find (x => x.levelId == currentLevelId).getWayPoint ());
							currentLevelId = worldLevels.Find (x => x.levelId == currentLevelId).nextLevelId;
						}
						currentPlayerMovements.AddRange (worldLevels.Find (x => x.levelId == moveLevelId).getWayPoint ());
					} else {
						// Backward: append the back waypoints of the current level and of each
						// predecessor down to the target, then the target's own. From 3 to 1 the
						// queue is back(3), back(2), back(1).
						while (currentLevelId != moveLevelId) {
							currentPlayerMovements.AddRange (worldLevels.Find (x => x.levelId == currentLevelId).getBackWayPoint ());
							currentLevelId = worldLevels.Find (x => x.levelId == currentLevelId).prevLevelId;
						}
						currentPlayerMovements.AddRange (worldLevels.Find (x => x.levelId == moveLevelId).getBackWayPoint ());
					}

					isMoveToPosition = true;
					selectedLevelId = wl.levelId;
				}

				if (Game1.gameData.playerData.getWorldData (worldId).getLevelData (selectedLevelId) == null) {
					Game1.gameData.playerData.getWorldData (worldId).AddLevelData (new LevelData (selectedLevelId));
				}
			}
		}

		/// <summary>
		/// Recomputes the player's total score first, so the threshold is checked against current
		/// totals; the world is playable only when that total reaches neededTotalScore and the
		/// previous world, if any, has all its non-special levels cleared.
		/// </summary>
		public void checkIfMapCanPlayed ()
		{
			Game1.gameData.playerData.calcTotalScore ();

			bool isPrevMapCleared = true;

			if (prevWorldId >= 0) {
				isPrevMapCleared = Dimensions.getWorld (prevWorldId).allLevelCleared ();
			}

			if (Game1.gameData.playerData.totalScore >= neededTotalScore && isPrevMapCleared) {
				isPlayable = true;
			} else {
				isPlayable = false;
			}
		}

		/// <summary>
		/// Special levels are skipped; an empty level list counts as all cleared.
		/// </summary>
		public bool allLevelCleared ()
		{
			bool isOK = true;
			foreach (WorldLevel wl in worldLevels) {
				if (!wl.isLevelCleared && !wl.isSpecialLevel) {
					isOK = false;
				}
			}

			return isOK;
		}

		/// <summary>
		/// Walks the levels in list order and updates the available, cleared and perfect flags from
		/// the save data. A level is available when its predecessor is clear or special, and it is
		/// perfect when the recorded maxScore reaches the level's maxScore. Every level and its
		/// prevLevelId need both a save record and a list entry.
		/// </summary>
		public void checkLevels ()
		{
			foreach (WorldLevel wl in worldLevels) {
				bool stopChecking = false;
				LevelData levelData = Game1.gameData.playerData.getWorldData (worldId).getLevelData (wl.levelId);
				LevelData prevLevelData = Game1.gameData.playerData.getWorldData (worldId).getLevelData (wl.prevLevelId);
				bool isPrevLevelSpecial = worldLevels.Find (x => x.levelId == wl.prevLevelId).isSpecialLevel;

				if (prevLevelData.isClear || isPrevLevelSpecial) {
					wl.isLevelAvailable = true;
					if (levelData.isClear) {
						wl.isLevelCleared = true;
						if (levelData.maxScore >= wl.maxScore) {
							wl.isLevelPerfekt = true;
						} else {
							wl.isLevelPerfekt = false;
						}
					} else {
						wl.isLevelCleared = false;
					}
				} else {
					wl.isLevelAvailable = false;
					// The first unavailable level ends the walk, and later levels keep whatever
					// flags they had.
					stopChecking = true;
				}

				// The first level opens whenever the world is playable even if its predecessor
				// check failed; the break below still happens afterwards.
				if (wl.levelId == firstLevelId && isPlayable && !wl.isLevelAvailable) {
					wl.isLevelAvailable = true;
				}

				// Locked overrides everything, but a locked level that passed the predecessor
				// check does not stop the walk.
				if (wl.isLevelLocked) {
					wl.isLevelAvailable = false;
				}

				if (stopChecking) {
					break;
				}
			}
		}

		/// <summary>
		/// Spends one life and saves before the level loads; with no lives left it asks to buy
		/// lives, and isPlayLevel stays false.
		/// </summary>
		public void startLevel (Game1 game)
		{
			if (Game1.gameData.playerData.numberOfLifes > 0) {
				Game1.gameData.playerData.useLife ();
				Game1.gameData.SaveGame ();
				loadLevel (selectedLevelId, game);
				isPlayLevel = true;
			} else {
				askBuyLifes (game);
			}
		}

		/// <summary>
		/// Handles a level that was closed without finishing: no score is recorded, only the
		/// premium and life timers and the hearts left on the level's player are saved.
		/// </summary>
		public void gameOverLevel ()
		{
			isPlayLevel = false;

			Game1.gameData.playerData.checkPremium ();

			Game1.gameData.playerData.checkLifes ();
			Game1.gameData.playerData.setNumberOfHearts (level.player.life);
			Game1.gameData.SaveGame ();

			AudioHandler.stopLevelMusic ();
		}

		/// <summary>
		/// Records the finish: score, clear flag and time go into the level data, the score is also
		/// paid out as money, the game flags collected in the level are kept, and availability of
		/// following levels is recomputed before saving.
		/// </summary>
		public void finnishLevel ()
		{
			isPlayLevel = false;

			Game1.gameData.playerData.checkPremium ();

			// The save record is created here if it is missing, before setData writes to it.
			if (Game1.gameData.playerData.getWorldData (worldId).getLevelData (level.levelId) == null) {
				Game1.gameData.playerData.getWorldData (worldId).AddLevelData (new LevelData (level.levelId));
			}

			Game1.gameData.playerData.getWorldData (worldId).getLevelData (level.levelId).setData ((int)level.score, true, (float)level.needetTime);
			Game1.gameData.playerData.addMoney ((int)level.score);
			foreach (Flag flag in level.collectedGameFlags) {
				Game1.gameData.playerData.setFlag (flag.ID);
			}
			Game1.gameData.playerData.calcTotalScore ();
			Game1.gameData.playerData.setNumberOfHearts (level.player.life);
			// Runs after calcTotalScore so that levels unlocked by this clear become available
			// before the save.
			checkLevels ();
			Game1.gameData.playerData.checkLifes();
			Game1.gameData.SaveGame ();

			AudioHandler.stopLevelMusic ();
		}

		/// <summary>
		/// Reads lastHighScore from the saved record, which setLevels creates for every listed
		/// level, then loads the level by the name of the matching WorldLevel.
		/// </summary>
		public void loadLevel (int levelId, Game1 game)
		{
			level = new Level (levelId);
			level.lastHighScore = Game1.gameData.playerData.getWorldData (worldId).getLevelData (levelId).maxScore;
			level.loadLevelNew (worldLevels.Find (x => x.levelId == levelId).levelName, game);

			AudioHandler.playLevelMusic ();
		}

		/// <summary>
		/// The map bounds are kept for clamping the drag offset and for placing the info box.
		/// </summary>
		public void setMap (Texture2D texture)
		{
			map = texture;
			mapRectangle = map.Bounds;
		}

		/// <summary>
		/// The list must not be empty: its first entry becomes the start position, the selected
		/// level and firstLevelId. A save record is ensured for each level before checkLevels reads
		/// them.
		/// </summary>
		public void setLevels (List<WorldLevel> levels)
		{
			worldLevels.Clear ();
			worldLevels.AddRange (levels);

			currentPlayerPosition = worldLevels [0].getPosition ();
			selectedLevelId = worldLevels [0].levelId;
			firstLevelId = selectedLevelId;

			foreach (WorldLevel wl in worldLevels) {
				if (Game1.gameData.playerData.getWorldData (worldId).getLevelData (wl.levelId) == null) {
					Game1.gameData.playerData.getWorldData (worldId).AddLevelData (new LevelData (wl.levelId));
				}
			}

			checkLevels ();

			totalAvailableScore = 0;
			foreach (WorldLevel wl in worldLevels) {
				totalAvailableScore += wl.maxScore;
			}
		}

		/// <summary>
		/// Re-evaluates playability at once with the new threshold.
		/// </summary>
		public void setNeededTotalScore (int neededTotalScore)
		{
			this.neededTotalScore = neededTotalScore;
			checkIfMapCanPlayed ();
		}

		/// <summary>
		/// Neither setter re-evaluates playability; a switch through an arrow does that for the
		/// target world.
		/// </summary>
		public void setNextWorldId (int worldId)
		{
			nextWorldId = worldId;
		}

		public void setPrevWorldId (int worldId)
		{
			prevWorldId = worldId;
		}

		/// <summary>
		/// In level mode it only forwards to the Level; if the level reports both closed and
		/// finished in one frame, gameOverLevel runs and then finnishLevel.
		/// </summary>
		public void Update (GameTime gameTime, TouchCollection tc, Game1 game)
		{
			if (isPlayLevel) {
				level.Update (gameTime, tc);

				if (level.levelCanClosed) {
					gameOverLevel ();
				}

				if (level.isFinnished) {
					finnishLevel ();
				}
			} else {
				foreach (TouchLocation tl in tc) {

					// A drag starts once the pressed touch moves more than 20 pixels from where it
					// went down.
					if (!isMoveMap) {
						if (tl.State == TouchLocationState.Pressed) {
							moveMapTouchId = tl.Id;
							firstClickVector = tl.Position;
						}

						if (tl.State == TouchLocationState.Moved && tl.Id == moveMapTouchId) {
							if ((firstClickVector - tl.Position).Length () > 20f) {
								isMoveMap = true;
								// Starting from the press point lets the first pan step cover the
								// full distance already moved.
								lastTouchVector = firstClickVector;
							}
						}

						// The next-world arrow works only when every non-special level here is
						// cleared. A release inside the rectangle switches game.activeWorldId and
						// refreshes the target world's playability and levels; the release does
						// not need to match touchId.
						if (nextWorldId >= 0 && allLevelCleared ()) {
							if (rightButtonRect.Contains (tl.Position)) {
								if (tl.State == TouchLocationState.Pressed) {
									touchId = tl.Id;
								}

								if (tl.State == TouchLocationState.Released) {
									game.activeWorldId = nextWorldId;
									Dimensions.getWorld (nextWorldId).checkIfMapCanPlayed ();
									Dimensions.getWorld (nextWorldId).checkLevels ();
								}
							}
						}

						if (prevWorldId >= 0) {
							if (leftButtonRect.Contains (tl.Position)) {
								if (tl.State == TouchLocationState.Pressed) {
									touchId = tl.Id;
								}

								if (tl.State == TouchLocationState.Released) {
									game.activeWorldId = prevWorldId;
									Dimensions.getWorld (prevWorldId).checkIfMapCanPlayed ();
									Dimensions.getWorld (prevWorldId).checkLevels ();
								}
							}
						}

						// Screen pixels become map pixels by position / scale + drawOffset, so at
						// scale 2 with offset (100,0) a release at (400,300) hits (300,150).
						// Tapping the selected level starts it unless the figure is walking, and
						// tapping another available, unlocked level walks there.
						if (tl.State == TouchLocationState.Released) {
							foreach (WorldLevel wl in worldLevels) {
								if (wl.positionRectangle.Contains (tl.Position / scale + drawOffset)) {
									if (wl.isLevelAvailable && !wl.isLevelLocked) {
										if (selectedLevelId == wl.levelId) {
											if (!isMoveToPosition) {
												startLevel (game);
											}
										} else {
											selectLevel (wl);
										}
									}
								}
							}
						}
					} else {
						// The release that ends a drag is handled here, because isMoveMap is
						// cleared only afterwards, so ending a drag never counts as a tap.
						if (tl.Id == moveMapTouchId && tl.State == TouchLocationState.Moved) {
							Vector2 direction = tl.Position - lastTouchVector;
							lastTouchVector = tl.Position;
							// The offset moves opposite the finger, so the map follows it;
							// dividing by scale turns screen pixels into map pixels.
							drawOffset -= direction / scale;
						}
					}

					if (tl.Id == moveMapTouchId && tl.State == TouchLocationState.Released) {
						isMoveMap = false;
					}
				}

				// Reset every frame so the figure faces down when it is not walking.
				playerDirection = "down";

				if (isMoveToPosition) {

					// Each waypoint moves along one axis. A target with X equal to 0 means a
					// vertical move to its Y; otherwise the figure moves horizontally to its X and
					// keeps its Y. Overshooting snaps to the target.
					if (currentPlayerMovements.Count > 0) {
						bool isReached = false;
						Vector2 dest = currentPlayerMovements [0].point;
						Vector2 current = currentPlayerPosition;
						Vector2 direction = dest;
						if (dest.X == 0) {
							direction.Y -= current.Y;
							if (direction.Length () > 0) {
								direction = direction / direction.Length ();
							}
							// Vertical steps cover 250 map pixels per second: going from Y 100 to
							// 40 with 0.1 s frames reaches 75, then 50, then snaps to 40.
							currentPlayerPosition.Y += direction.Y * (float)(gameTime.ElapsedGameTime.TotalSeconds * 250);
							if (current.Y > dest.Y) {
								if (currentPlayerPosition.Y <= dest.Y) {
									currentPlayerPosition.Y = dest.Y;
									isReached = true;
								}
								playerDirection = "up";
							} else {
								if (currentPlayerPosition.Y >= dest.Y) {
									currentPlayerPosition.Y = dest.Y;
									isReached = true;
								}
								playerDirection = "down";
							}
						} else {
							direction.X -= current.X;
							if (direction.Length () > 0) {
								direction = direction / direction.Length ();
							}
							currentPlayerPosition.X += direction.X * (float)(gameTime.ElapsedGameTime.TotalSeconds * 250);
							if (current.X > dest.X) {
								if (currentPlayerPosition.X <= dest.X) {
									currentPlayerPosition.X = dest.X;
									isReached = true;
								}
								playerDirection = "left";
							} else {
								if (currentPlayerPosition.X >= dest.X) {
									currentPlayerPosition.X = dest.X;
									isReached = true;
								}
								playerDirection = "right";
							}
						}

						if (isReached) {
							// At most one waypoint is reached per frame, and the next frame heads
							// for the following one.
							currentPlayerMovements.Remove (currentPlayerMovements [0]);
						}
												
						if (currentPlayerMovements.Count == 0) {
							isMoveToPosition = false;
						}
					} else {
						isMoveToPosition = false;
					}
				}

				// animation
				animationCountTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (animationCountTime >= animationTriggerTimer) {
					animationCountTime = 0;
					animationIndex += 1;
					if (animationIndex > 4) {
						animationIndex = 1;
					}
				}

				// limit map around map

				if (drawOffset.X + downscaledScreenRectangle.Width > mapRectangle.Width) {
					drawOffset.X = mapRectangle.Width - downscaledScreenRectangle.Width;
				}
				if (drawOffset.Y + downscaledScreenRectangle.Height > mapRectangle.Height) {
					drawOffset.Y = mapRectangle.Height - downscaledScreenRectangle.Height;
				}
				if (drawOffset.X < 0) {
					drawOffset.X = 0;
				}
				if (drawOffset.Y < 0) {
					drawOffset.Y = 0;
				}
			}
		}

		public void Draw (SpriteBatch sb)
		{
			if (isPlayLevel) {
				level.Draw (sb);
			} else {
				// The map source is a screen-sized window in map pixels at drawOffset, stretched
				// over the whole screen, which gives the scale.
				Rectangle r = downscaledScreenRectangle;
				r.X = (int)drawOffset.X;
				r.Y = (int)drawOffset.Y;
				sb.Draw (map, screenRectangle, r, Color.White);
				foreach (WorldLevel wl in worldLevels) {
					wl.Draw (sb, drawOffset, scale);
				}

				Rectangle playerDrawRect = playerRect;
				playerDrawRect.Width = (int)(playerDrawRect.Width * scale);
				playerDrawRect.Height = (int)(playerDrawRect.Height * scale);
				// Example: position (200,150), offset (100,50), scale 2 gives X (4-100+200)*2 =
				// 208, Y (-18-50+150)*2 = 164 and a 48 by 96 rectangle.
				playerDrawRect.X = (int)((playerDrawRect.X - drawOffset.X + currentPlayerPosition.X) * scale);
				playerDrawRect.Y = (int)((playerDrawRect.Y - drawOffset.Y + currentPlayerPosition.Y) * scale);
				Rectangle playerSourceRect = playerBox;
				// Frames 1 and 3 use source X 24, frame 4 uses 48, and frame 2, like the initial
				// 0, uses 0.
				if (animationIndex == 1 || animationIndex == 3) {
					playerSourceRect.X = 24;
				} else if (animationIndex == 4) {
					playerSourceRect.X = 48;
				}

				if (playerDirection == "left") {
					sb.Draw (MyTextures.FemalePlayerLeft, playerDrawRect, playerSourceRect, Color.White);
				} else if (playerDirection == "right") {
					sb.Draw (MyTextures.FemalePlayerRight, playerDrawRect, playerSourceRect, Color.White);
				} else if (playerDirection == "up") {
					sb.Draw (MyTextures.FemalePlayerUp, playerDrawRect, playerSourceRect, Color.White);
				} else {
					sb.Draw (MyTextures.FemalePlayerDown, playerDrawRect, playerSourceRect, Color.White);
				}

				// The lock overlay is drawn before the arrows, so the arrows stay on top of it.
				if (!isPlayable) {
					sb.Draw (MyTextures.worldLockScreen, screenRectangle, MyTextures.worldLockScreen.Bounds, Color.White);
					sb.DrawString (MyTextures.MainFont, "you need a total score of\n" + neededTotalScore + " to unlock", new Vector2 (100, 200) * scale, Color.Wheat, 0, Vector2.Zero, 0.5f * scale, SpriteEffects.None, 0);
				}

				if (nextWorldId >= 0 && allLevelCleared ()) {
					sb.Draw (MyTextures.mapArrowRight, rightButtonRect, MyTextures.mapArrowRight.Bounds, Color.White);
				}

				if (prevWorldId >= 0) {
					sb.Draw (MyTextures.mapArrowLeft, leftButtonRect, MyTextures.mapArrowLeft.Bounds, Color.White);
				}

				drawLevelInfo (sb, drawOffset, selectedLevelId);
			}
		}

		public void drawInterface (SpriteBatch sb)
		{
			if (isPlayLevel) {
				level.DrawUI (sb);
			} else {
				// Lives are shown as current over maximum.
				string displayString = Game1.gameData.playerData.numberOfLifes.ToString ("#,##0.") + " / " + Game1.gameData.playerData.getMaxNumberOfLifes ().ToString ("#,##0.");
				Vector2 stringSize = MyTextures.MainFont.MeasureString (displayString) * 0.13f * scale;
				stringSize.Y = 0;
				sb.Draw (MyTextures.blackFrame, drawGoldenHeartFrame, MyTextures.blackFrame.Bounds, Color.White);
				sb.Draw (MyTextures.goldenHeartIcon, drawGoldenHeartIcon, MyTextures.goldenHeartIcon.Bounds, Color.White);
				sb.DrawString (MyTextures.MainFont, displayString, drawGoldenHeartTextPos, Color.Wheat, 0, Vector2.Zero, 0.13f * scale, SpriteEffects.None, 0);
				// While lives are below the maximum, a refill countdown follows the text: 720 s,
				// or 360 s for premium, counted from lastCheckForLifes. After 200 s it reads 520
				// s, shown as "+ 8:40".
				if (Game1.gameData.playerData.numberOfLifes < Game1.gameData.playerData.getMaxNumberOfLifes ()) {
					float countdown = 720f;
					if (Game1.gameData.playerData.isPremium) {
						countdown = 360;
					}
					float timespan = countdown - (float)(DateTime.Now - Game1.gameData.playerData.lastCheckForLifes).TotalSeconds;
					int min = (int)(timespan / 60);
					displayString = "+ " + min.ToString ("#0.") + ":" + (timespan - min * 60).ToString ("00.");
					Vector2 countdownOffset = MyTextures.MainFont.MeasureString (displayString) * 0.1f * scale;
					countdownOffset.Y = 0.5f * scale;
					countdownOffset.X = 0;

					// stringSize is the width of the lives text at its draw size plus 18 scaled
					// units, so the countdown starts just after that text.
					stringSize.X += 18 * scale;

					sb.DrawString (MyTextures.MainFont, displayString, drawGoldenHeartTextPos + stringSize + countdownOffset, Color.CadetBlue, 0, Vector2.Zero, 0.1f * scale, SpriteEffects.None, 0);
				}

				// Shows the world's saved total over the sum of all level maximums.
				displayString = Game1.gameData.playerData.getWorldData (worldId).totalScore.ToString ("#,##0.") + " / " + totalAvailableScore.ToString ("#,##0");
				sb.Draw (MyTextures.blackFrame, drawWorldScoreFrame, MyTextures.blackFrame.Bounds, Color.White);
				sb.Draw (MyTextures.worldScoreIcon, drawWorldScoreIcon, MyTextures.worldScoreIcon.Bounds, Color.White);
				sb.DrawString (MyTextures.MainFont, displayString, drawWorldScoreTextPos, Color.Wheat, 0, Vector2.Zero, 0.11f * scale, SpriteEffects.None, 0);

				displayString = Game1.gameData.playerData.totalMoney.ToString ("#,##0.");
				sb.Draw (MyTextures.blackFrame, drawMoneyFrame, MyTextures.blackFrame.Bounds, Color.White);
				sb.Draw (MyTextures.moneyIcon, drawMoneyIcon, MyTextures.moneyIcon.Bounds, Color.White);
				sb.DrawString (MyTextures.MainFont, displayString, drawMoneyTextPos, Color.Wheat, 0, Vector2.Zero, 0.11f * scale, SpriteEffects.None, 0);

				displayString = Game1.gameData.playerData.getRemainingPremium ();
				sb.Draw (MyTextures.blackFrame, drawPremiumFrame, MyTextures.blackFrame.Bounds, Color.White);
				sb.Draw (MyTextures.premiumIcon, drawPremiumIcon, MyTextures.premiumIcon.Bounds, Color.White);
				sb.DrawString (MyTextures.MainFont, displayString, drawPremiumTextPos, Color.Wheat, 0, Vector2.Zero, 0.11f * scale, SpriteEffects.None, 0);
			}
		}

		/// <summary>
		/// Draws the score and best-time box next to the selected level's marker. The level's
		/// maximum is shown only once it has been reached; otherwise it reads "???".
		/// </summary>
		public void drawLevelInfo (SpriteBatch sb, Vector2 offset, int levelId)
		{
			string currentScoreString = Game1.gameData.playerData.getWorldData (worldId).getLevelData (levelId).maxScore.ToString ("#,##0");
			string levelPerfectScoreString = worldLevels.Find (x => x.levelId == selectedLevelId).maxScore.ToString ("#,##0");
			string scoreString = "";
			if (worldLevels.Find (x => x.levelId == selectedLevelId).isLevelPerfekt) {
				scoreString = currentScoreString + "/" + levelPerfectScoreString;
			} else {
				scoreString = currentScoreString + "/???";
			}
			string timeString = Helper.doubleToTime (Game1.gameData.playerData.getWorldData (worldId).getLevelData (selectedLevelId).bestTime);

			// The box sits 34 right and 8 above the marker in map pixels, and is pulled left so 80
			// pixels still fit inside the map before the offset is removed.
			Vector2 currentPosition = worldLevels.Find (x => x.levelId == selectedLevelId).getPosition () + new Vector2 (34, -8);
			if (currentPosition.X + 80 > mapRectangle.Width) {
				currentPosition.X = mapRectangle.Width - 80;
			}
			currentPosition -= offset;
			
			Rectangle r = new Rectangle ((int)(currentPosition.X * scale), (int)(currentPosition.Y * scale), (int)(65 * scale), (int)(28 * scale));
			Vector2 stringPosition = new Vector2 ((currentPosition.X + 0.5f) * scale, (currentPosition.Y + 0.25f) * scale);
			// Score text wider than 63 units at the 0.11 draw size switches to the 80-wide frame.
			if (MyTextures.MainFont.MeasureString (scoreString).X * 0.11f > 63) {
				r.Width = (int)(80 * scale);
				sb.Draw (MyTextures.blackFrameBig80, r, MyTextures.blackFrameBig80.Bounds, Color.White);
			} else {
				sb.Draw (MyTextures.blackFrameBig65, r, MyTextures.blackFrameBig65.Bounds, Color.White);
			}
			sb.DrawString (MyTextures.MainFont, scoreString, stringPosition, Color.Wheat, 0, Vector2.Zero, 0.11f * scale, SpriteEffects.None, 0);
			// The best time goes on a second line, 13.5 units lower.
			stringPosition.Y += 13.5f * scale;
			sb.DrawString (MyTextures.MainFont, timeString, stringPosition, Color.Wheat, 0, Vector2.Zero, 0.11f * scale, SpriteEffects.None, 0);
		}

		/// <summary>
		/// async void: the method returns at the await, so startLevel finishes before the answer
		/// arrives. Button index 1 is the buy button and opens the shop as its icon does, connecting
		/// billing; any other answer just unpauses.
		/// </summary>
		public async void askBuyLifes (Game1 game)
		{
			// Pauses the game while the dialog is open; it is unpaused after any answer.
			Game1.isPause = true;

			string waitString = Language.waitText.Find (x => x.country == Language.CountryId).text;
			string buyString = Language.buyText.Find (x => x.country == Language.CountryId).text;

			// A dismissed dialog gives null, which is not 1, so it only unpauses.
			int? answer = await Microsoft.Xna.Framework.Input.MessageBox.Show ("", Language.noMoreTries.Find (x => x.country == Language.CountryId).text, new [] { waitString, buyString });

			if (answer == 1) {
				game.SHOP_CONNECT ();
				Game1.isShowShop = true;
			}

			Game1.isPause = false;
		}
	}
}
