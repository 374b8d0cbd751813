/*
 * Runs end-to-end tests against one shared, running game. host.Run runs code on the game's thread
 * and can return a value from it. Tap, Press, Release, Frames and Answer drive touches, frames and
 * the answers to open dialogs. Game state is static and shared across tests (player data, world 0,
 * flags), so each test restores what it changed. Persistence is checked by loading the save into a
 * fresh GameData instead of reading the live objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Android.Gms.Ads;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xamarin.InAppBilling;
using Xunit;

namespace MoneyRunner.Tests
{
    public class GameTests
    {
        /// <summary>
        /// A single instance serves every test, so state left behind by one test leaks into the
        /// next.
        /// </summary>
        readonly GameHost host = GameHost.Instance;
        Game1 game => host.Game;
        static World world0 => Dimensions.getWorld(0);
        static PlayerData player => Game1.gameData.playerData;
        /// <summary>
        /// An empty collection: a frame with no fingers down.
        /// </summary>
        static readonly TouchCollection noTouch = new TouchCollection();
        // The keys DesktopGL's Keyboard.GetState reports as held.
        static List<Keys> heldKeys => (List<Keys>)typeof(Keyboard).GetField("_keys", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);

        /// <summary>
        /// Total time stays zero; only elapsed time matters to the code under test. The default is
        /// one 60 Hz frame.
        /// </summary>
        static GameTime Tick(double seconds = 1 / 60.0)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        static Vector2 Center(Rectangle r)
        {
            return new Vector2(r.Center.X, r.Center.Y);
        }

        /// <summary>
        /// On the game's thread: loads a level of world 0 into the world without starting it, so
        /// only the test updates it.
        /// </summary>
        Level Load(int levelId)
        {
            world0.loadLevel(levelId, game);
            return world0.level;
        }

        /// <summary>
        /// The default TouchCollection is empty, so frames run with no input.
        /// </summary>
        static void Update(Level level, int frames, TouchCollection touches = default(TouchCollection))
        {
            for (int i = 0; i < frames; i++) { level.Update(Tick(), touches); }
        }

        /// <summary>
        /// Reads the save from storage into a new GameData, so assertions see what was written, not
        /// what is held in memory.
        /// </summary>
        static PlayerData Reloaded()
        {
            GameData data = new GameData();
            data.LoadGame();
            return data.playerData;
        }

        /// <summary>
        /// Leaves the level, stops its music and unpauses, putting the game back on the map.
        /// </summary>
        void BackToMap()
        {
            host.Run(() => { world0.isPlayLevel = false; AudioHandler.stopLevelMusic(); Game1.isPause = false; });
        }

        #region start, map and worlds

        [Fact]
        public void Start_ShowsTheMapOfWorldZeroWithItsFirstLevelOpen()
        {
            // Expects the test run to resolve to the English texts.
            Assert.Equal("EN", Language.CountryId);
            Assert.Equal(0, game.activeWorldId);
            World world = Dimensions.getWorld(game.activeWorldId);
            Assert.False(world.isPlayLevel);
            Assert.Equal(5, world.worldLevels.Count);
            Assert.True(world.worldLevels[0].isLevelAvailable);
            Assert.True(world.isPlayable);
        }

        [Fact]
        public void Map_TapOnTheSelectedMarkerStartsTheLevelAndSpendsAGoldenHeart()
        {
            // Selecting the marker first makes the next tap on it start the level instead of only
            // selecting it.
            host.Run(() => { player.numberOfLifes = 5; world0.selectLevel(world0.worldLevels[0]); });
            Rectangle marker = world0.worldLevels[0].positionRectangle;
            // The offset is in unscaled map units and is scaled to screen pixels, like every touch
            // in these tests.
            host.Tap(new Vector2(marker.X + 10, marker.Y + 10) * Game1.screenScale);
            Assert.True(world0.isPlayLevel);
            Assert.Equal(4, player.numberOfLifes);
            // The spent heart is already in the save file, not only in memory.
            Assert.Equal(4, Reloaded().numberOfLifes);
            BackToMap();
        }

        [Fact]
        public void Worlds_TheArrowLeadsOnOnceEveryLevelIsClearedAndTheNextWorldIsLockedByScore()
        {
            Rectangle arrow = host.Run(() =>
            {
                // Marking every level clear and rerunning checkLevels is what enables the right
                // arrow.
                foreach (WorldLevel wl in world0.worldLevels) { player.getWorldData(0).getLevelData(wl.levelId).isClear = true; }
                world0.checkLevels();
                return world0.rightButtonRect;
            });
            host.Tap(Center(arrow));
            Assert.Equal(1, game.activeWorldId);
            // All of world 0 is cleared, so the lock on world 1 comes from the score, not from
            // cleared levels.
            Assert.False(Dimensions.getWorld(1).isPlayable);
            host.Run(() =>
            {
                game.activeWorldId = 0;
                // Both the save data and the level markers are reset, then checkLevels refreshes
                // the map.
                foreach (WorldLevel wl in world0.worldLevels) { player.getWorldData(0).getLevelData(wl.levelId).isClear = false; wl.isLevelCleared = false; }
                world0.checkLevels();
            });
        }

        [Fact]
        public void GoldenHearts_RefillOnePerTwelveMinutesOrSixWithPremiumUpToTheirMaximum()
        {
            host.Run(() =>
            {
                player.premiumExpirationDate = DateTime.Now.AddDays(-1);
                player.checkPremium();
                player.numberOfLifes = 0;
                player.lastCheckForLifes = DateTime.Now.AddMinutes(-25);
                player.checkLifes();
                // 25 minutes at one heart per 12 gives 2; the leftover minute does not count.
                Assert.Equal(2, player.numberOfLifes);

                player.premiumExpirationDate = DateTime.Now.AddDays(1);
                player.checkPremium();
                player.numberOfLifes = 0;
                player.lastCheckForLifes = DateTime.Now.AddMinutes(-25);
                player.checkLifes();
                // With premium, one heart per 6 minutes: 25 / 6 gives 4.
                Assert.Equal(4, player.numberOfLifes);
                player.lastCheckForLifes = DateTime.Now.AddDays(-1);
                player.checkLifes();
                // A day would refill far more, but the count stops at the maximum, asserted here
                // as 30.
                Assert.Equal(30, player.numberOfLifes);

                player.premiumExpirationDate = DateTime.Now.AddDays(-1);
                player.checkPremium();
                // The clock does not run while the hearts are full: one spent at full is not back at once.
                player.numberOfLifes = 15;
                player.lastCheckForLifes = DateTime.Now.AddHours(-2);
                world0.startLevel(game);
                world0.gameOverLevel();
                Assert.Equal(14, player.numberOfLifes);
                // Leaves a middling count for the later tests.
                player.numberOfLifes = 10;
            });
        }

        #endregion

        #region dialogs

        [Fact]
        public void QuitButton_PressHeldAndReleaseInARunningLevelOpensTheLeaveDialog()
        {
            host.Run(() => { player.numberOfLifes = 5; world0.startLevel(game); });
            int before = host.DialogCount("Exit");
            // Held for three frames before the release.
            host.Press(Center(game.quitButClickRect), 3);
            host.Release();
            host.WaitFor(() => host.DialogCount("Exit") == before + 1);
            Assert.True(Game1.isPause);
            // "1" is the second button (no), which resumes the level.
            host.Answer("1");
            host.WaitFor(() => !Game1.isPause);
            Assert.True(world0.isPlayLevel);
            BackToMap();
        }

        [Fact]
        public void LeaveLevel_AnEarlyYesAsksAgainAndAYesAfterTheGuardReturnsToTheMap()
        {
            host.Run(() => { player.numberOfLifes = 5; world0.startLevel(game); });
            int before = host.DialogCount("Exit");
            host.Run(() => { game.askCloseLevel(); heldKeys.Add(Keys.Escape); });
            // Escape held while the dialog is open asks nothing, so the game stays paused while it asks again.
            host.Frames(3);
            host.Run(() => heldKeys.Remove(Keys.Escape));
            // This yes comes too early and only brings the question back, so the count rises by
            // two.
            host.Answer("0");
            host.WaitFor(() => host.DialogCount("Exit") == before + 2);
            System.Threading.Thread.Sleep(200);
            Assert.True(Game1.isPause);
            Assert.True(world0.isPlayLevel);
            // Together with the earlier sleep this waits past the guard, so the next yes is
            // accepted.
            System.Threading.Thread.Sleep(1600);
            host.Answer("0");
            host.WaitFor(() => !Game1.isPause);
            Assert.False(world0.isPlayLevel);
        }

        [Fact]
        public void QuitApp_ASecondAskAddsNoDialogNoResumesAndTheNextDialogGetsTheNextAnswer()
        {
            int before = host.DialogCount("Exit");
            // The second call adds no dialog while the first is still open.
            host.Run(() => { game.askCloseApp(); game.askCloseApp(); });
            Assert.True(Game1.isPause);
            Assert.Equal(before + 1, host.DialogCount("Exit"));
            host.Answer("1");
            host.WaitFor(() => !Game1.isPause);
            // Lets the resumed game settle before the next dialog.
            host.Frames(3);

            host.Run(() => { player.numberOfLifes = 5; world0.startLevel(game); game.askCloseLevel(); });
            // Waits past the guard so this first yes leaves the level.
            System.Threading.Thread.Sleep(1600);
            host.Answer("0");
            host.WaitFor(() => !Game1.isPause);
            Assert.False(world0.isPlayLevel);
            // The answer went to the new dialog: exactly one more was opened.
            Assert.Equal(before + 2, host.DialogCount("Exit"));
        }

        [Fact]
        public void NoGoldenHeartsLeft_BuyOpensTheShopWithItsOffers()
        {
            // The billing connection is a private field of the activity, read by reflection.
            InAppBillingServiceConnection billing = (InAppBillingServiceConnection)GameHost.Field(host.Activity, "_serviceConnection");
            Shop shop = (Shop)GameHost.Field(game, "shop");
            // With no hearts left, startLevel does not start the level but opens the buy question.
            host.Run(() => { game.clearShopItems(); player.numberOfLifes = 0; world0.startLevel(game); });
            Assert.False(world0.isPlayLevel);
            // Answering "1" here opens the shop instead of resuming.
            host.Answer("1");
            host.WaitFor(() => !Game1.isPause);
            Assert.True(Game1.isShowShop);
            Assert.True(billing.Connected);
            Assert.Equal(3, shop.premiumSite.items.Count);
            // Closes the shop, disconnects billing and gives hearts back for later tests.
            host.Run(() => { Game1.isShowShop = false; billing.Disconnect(); player.numberOfLifes = 10; });
        }

        #endregion

        #region playing a level

        [Fact]
        public void Play_HoldingTheRightArrowWalksAndCollectsMoney()
        {
            host.Run(() => { player.numberOfLifes = 5; world0.startLevel(game); });
            // Unscaled coordinates 152 across and 48 above the bottom edge, scaled to screen
            // pixels.
            Vector2 rightArrow = new Vector2(104 + 48, Game1.screenHeight / Game1.screenScale - 48) * Game1.screenScale;
            // Held for 150 frames.
            host.Press(rightArrow, 150);
            host.Release();
            // The player must end up past x = 192 and have collected at least 500 in money.
            Assert.True(world0.level.player.position.X > 6 * 32);
            Assert.True(world0.level.score >= 500);
            BackToMap();
        }

        [Fact]
        public void Finish_SavesClearedLevelBestScoreTimeMoneyHeartsAndGameFlagAndKeepsTheBetterResult()
        {
            int money = player.totalMoney;
            host.Run(() =>
            {
                player.numberOfLifes = 7;
                Level level = Load(0);
                level.setScore(500);
                level.setGameFlag("test-flag");
                // Ten updates of one second each give a time of 10.
                for (int i = 0; i < 10; i++) { level.Update(Tick(1), noTouch); }
                world0.finnishLevel();
                return 0;
            });
            PlayerData saved = Reloaded();
            LevelData data = saved.getWorldData(0).getLevelData(0);
            Assert.True(data.isClear);
            Assert.Equal(500, data.maxScore);
            Assert.Equal(10f, data.bestTime, 3);
            // The level's score is added to the saved money.
            Assert.Equal(money + 500, saved.totalMoney);
            Assert.Equal(7, saved.numberOfLifes);
            Assert.True(saved.checkFlag("test-flag"));
            Assert.True(world0.worldLevels[1].isLevelAvailable);
            Assert.False(world0.worldLevels[0].isLevelPerfekt);

            host.Run(() =>
            {
                // A worse second run: lower score and 20 seconds.
                Level level = Load(0);
                level.setScore(100);
                for (int i = 0; i < 20; i++) { level.Update(Tick(1), noTouch); }
                world0.finnishLevel();
            });
            data = Reloaded().getWorldData(0).getLevelData(0);
            // The better score and time from the first run are kept.
            Assert.Equal(500, data.maxScore);
            Assert.Equal(10f, data.bestTime, 3);
        }

        [Fact]
        public void Music_WaterMovesTheVolumeToTheUnderwaterTrackAndGameOverFadesBothOut()
        {
            host.Run(() =>
            {
                Level level = Load(1);
                Update(level, 5);
                Assert.Equal(1f, AudioHandler.levelMusic.Volume);
                Assert.Equal(0f, AudioHandler.levelMusicUnderWater.Volume);
                // Puts the player into the water of level 1.
                level.player.setPosition(new Vector2(17 * 32, 14 * 32));
                Update(level, 30);
                Assert.True(level.player.isInFluid);
                // After 30 frames the crossfade is partway, with both tracks between 0.3 and 0.7.
                Assert.InRange(AudioHandler.levelMusic.Volume, 0.3f, 0.7f);
                Assert.InRange(AudioHandler.levelMusicUnderWater.Volume, 0.3f, 0.7f);
                // After 70 frames in total the crossfade has finished.
                Update(level, 40);
                Assert.Equal(0f, AudioHandler.levelMusic.Volume);
                Assert.Equal(1f, AudioHandler.levelMusicUnderWater.Volume);

                // Game over fades both tracks to silence within 70 frames.
                level.isGameOver = true;
                Update(level, 70);
                Assert.Equal(0f, AudioHandler.levelMusic.Volume);
                Assert.Equal(0f, AudioHandler.levelMusicUnderWater.Volume);
                AudioHandler.stopLevelMusic();
            });
        }

        [Fact]
        public void GameOver_ATapAfterTheGameOverScreenReturnsToTheMapAndWritesTheHeartsBack()
        {
            host.Run(() =>
            {
                player.setNumberOfHearts(1);
                world0.loadLevel(0, game);
                world0.isPlayLevel = true;
                world0.level.isGameOver = true;
                // 130 frames pass the game over screen so that a tap counts.
                for (int i = 0; i < 130; i++) { world0.Update(Tick(), noTouch, game); }
                // The press alone keeps the level; the release of the same finger id leaves it.
                world0.Update(Tick(), new TouchCollection(new[] { new TouchLocation(900, TouchLocationState.Pressed, new Vector2(600, 300)) }), game);
                Assert.True(world0.isPlayLevel);
                world0.Update(Tick(), new TouchCollection(new[] { new TouchLocation(900, TouchLocationState.Released, new Vector2(600, 300)) }), game);
                Assert.False(world0.isPlayLevel);
            });
            // The heart count set before the level is what ends up in the save.
            Assert.Equal(1, Reloaded().numberOfHearts);
        }

        [Fact]
        public void GameOverEvent_StopsThePlayerAndTheClockAndATapAfterTwoSecondsReturnsToTheMap()
        {
            Level level = host.Run(() =>
            {
                player.numberOfLifes = 5;
                world0.startLevel(game);
                // A game over event that always fires (100 percent) with no delay.
                new Event("<EventType>gameOver</EventType><Percentage>100</Percentage><Delay>0</Delay>").triggerEvent(world0.level);
                return world0.level;
            });
            Vector2 position = level.player.position;
            double time = level.needetTime;
            Vector2 rightArrow = new Vector2(104 + 48, Game1.screenHeight / Game1.screenScale - 48) * Game1.screenScale;
            host.Press(rightArrow, 30);
            host.Release();
            // Player position and level time stay frozen while the right arrow is held.
            Assert.Equal(position, level.player.position);
            Assert.Equal(time, level.needetTime);
            Assert.True(world0.isPlayLevel);
            // Waits two seconds of frames before the tap that returns to the map.
            host.Frames(120);
            host.Tap(new Vector2(600, 300));
            Assert.False(world0.isPlayLevel);
        }

        [Fact]
        public void Enemy_APlayerLandingOnItStompsItAndItsDeathEventSpawnsAHeart()
        {
            host.Run(() =>
            {
                Level level = Load(0);
                MyEnemy skeleton = level.enemies[0].enemy;
                Update(level, 10);
                int life = level.player.life;
                // Puts the player its own height plus 24 above the skeleton so it falls onto it.
                level.player.setPosition(skeleton.position - new Vector2(0, skeleton.rect.Height + 24));
                // Stops as soon as the skeleton dies, after at most 60 frames.
                for (int i = 0; i < 60 && skeleton.isAlive; i++) { level.Update(Tick(), noTouch); }
                Assert.False(skeleton.isAlive);
                Assert.True(level.player.isInJump);
                // A stomp costs the player nothing and bounces them into a jump.
                Assert.Equal(life, level.player.life);
                Update(level, 40);
                Assert.Empty(level.enemies);
                // The death event spawned an item with id 33 at (42, 9).
                Assert.Contains(level.chunks.SelectMany(c => c.items), item => item.itemId == 33 && item.position == new Vector2(42, 9));
            });
        }

        [Fact]
        public void Enemy_WalkingIntoItCostsTheSoleHeart()
        {
            host.Run(() =>
            {
                player.setNumberOfHearts(1);
                Level level = Load(0);
                MyEnemy skeleton = level.enemies[0].enemy;
                Update(level, 10);
                Assert.Equal(1, level.player.life);
                // 14 to the left of the skeleton, so the player walks into it.
                level.player.setPosition(skeleton.position - new Vector2(14, 0));
                Update(level, 2);
                Assert.Equal(0, level.player.life);
                // The hit takes the only heart, the player turns invulnerable and the skeleton
                // survives.
                Assert.True(level.player.isInvulnerable);
                Assert.True(skeleton.isAlive);
                // Puts the heart count back for later tests.
                player.setNumberOfHearts(0);
            });
        }

        [Fact]
        public void Enemy_AWalkerTurnsAtAWall()
        {
            host.Run(() =>
            {
                Level level = Load(0);
                MyEnemy skeleton = level.enemies[0].enemy;
                // Moves the player far away so only the walker's own movement is tested.
                level.player.setPosition(new Vector2(35 * 32, 10 * 32));
                Assert.Equal("left", skeleton.lookTo);
                float minX = skeleton.position.X;
                for (int i = 0; i < 300; i++)
                {
                    level.Update(Tick(), noTouch);
                    minX = Math.Min(minX, skeleton.position.X);
                }
                Assert.Equal("right", skeleton.lookTo);
                // The skeleton never passes the wall edge at 38 * 32 plus half its width, with 1
                // unit of slack.
                Assert.True(minX >= 38 * 32 + skeleton.rect.Width / 2 - 1);
                Assert.True(skeleton.position.X > minX);
            });
        }

        [Fact]
        public void Levels_EveryShippedLevelLoadsAndItsMoneyAddsUpToItsMaximumScore()
        {
            host.Run(() =>
            {
                // For every unlocked level, the money values of all its items must add up to its
                // maximum score.
                foreach (World world in Dimensions.betaDim)
                {
                    foreach (WorldLevel wl in world.worldLevels.Where(l => !l.isLevelLocked))
                    {
                        world.loadLevel(wl.levelId, game);
                        int money = world.level.chunks.SelectMany(c => c.items)
                            .Select(i => world.level.itemList.getItem(i.itemId))
                            .Where(i => i.effectType == "get money").Sum(i => int.Parse(i.effectValue));
                        Assert.True(wl.maxScore == money, wl.levelName + ": " + money);
                        Assert.Equal(wl.maxScore, world.level.maxScore);
                        AudioHandler.stopLevelMusic();
                    }
                }

                // A fractional gravity reads the same on a German phone.
                string levels = Path.Combine(AppContext.BaseDirectory, "Content", "Levels");
                // Writes a copy of the first level with a fractional gravity of 0.5.
                File.WriteAllText(Path.Combine(levels, "Level-gravity"), File.ReadAllText(Path.Combine(levels, "Level-00-00")).Replace("<Gravity>1<", "<Gravity>0.5<"));
                CultureInfo culture = CultureInfo.CurrentCulture;
                // de-DE uses a comma as the decimal separator, so the loader must not parse with
                // the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Level level = new Level(0);
                level.loadLevelNew("Level-gravity", game);
                CultureInfo.CurrentCulture = culture;
                // The culture is restored before the assertion.
                Assert.Equal(0.5f, level.Gravity);
            });
        }

        [Fact]
        public void Load_AnUnreadableSaveIsKeptBesideTheNewOne()
        {
            host.Run(() =>
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain())
                {
                    Func<string, byte[]> read = name => { using (Stream file = store.OpenFile(name, FileMode.Open)) { MemoryStream copy = new MemoryStream(); file.CopyTo(copy); return copy.ToArray(); } };
                    Action<string, byte[]> write = (name, bytes) => { using (Stream file = store.OpenFile(name, FileMode.Create)) { file.Write(bytes, 0, bytes.Length); } };
                    byte[] save = read("saveData.dat");
                    // Cuts the save to half its length so it cannot be read.
                    byte[] cut = save.Take(save.Length / 2).ToArray();
                    write("saveData.dat", cut);
                    Reloaded();
                    // Loading moves the unreadable bytes unchanged into saveData.dat.bad.
                    Assert.Equal(cut, read("saveData.dat.bad"));
                    // Restores the original save for later tests.
                    write("saveData.dat", save);
                }
            });
        }

        #endregion

        #region shop, info, ads and billing

        [Fact]
        public void Shop_TheIconConnectsAndFillsThePagesBuyingEndsUnpaidAndATapOutsideClosesIt()
        {
            InAppBillingServiceConnection billing = (InAppBillingServiceConnection)GameHost.Field(host.Activity, "_serviceConnection");
            // Opening the shop also connects billing.
            host.Tap(Center(game.shopIconRect));
            Assert.True(Game1.isShowShop);
            Assert.True(billing.Connected);
            Shop shop = (Shop)GameHost.Field(game, "shop");
            // The pages fill after the tap returns, so the test waits for the premium page.
            host.WaitFor(() => shop.premiumSite.items.Count == 3);
            Assert.Equal(2, shop.goldenHeartSite.items.Count);
            Assert.Equal(6, shop.redHeartSite.items.Count);

            host.Tap(Center(shop.redHeartIconRect));
            Assert.Same(shop.redHeartSite, shop.activeSite);

            int lifes = player.numberOfLifes;
            int before = host.DialogCount("Buy");
            // 80 by 120 units from the frame's corner falls inside slot 0 (x 64 to 254, y 110 to
            // 162).
            host.Tap(new Vector2(shop.frameRect.X + 80 * Game1.screenScale, shop.frameRect.Y + 120 * Game1.screenScale));
            host.WaitFor(() => host.DialogCount("Buy") == before + 1);
            // "0" is yes; the purchase is never paid, so no hearts or containers are added.
            host.Answer("0");
            host.WaitFor(() => !(bool)GameHost.Field(shop, "isAsking"));
            Assert.False(game.isShowLoadingScreen);
            Assert.Equal(lifes, player.numberOfLifes);
            Assert.Equal(1, player.maxNumberOfHearts);

            // A tap at the screen's left edge is outside the frame, which closes the shop and
            // disconnects billing.
            host.Tap(new Vector2(4, Game1.screenHeight / 2));
            Assert.False(Game1.isShowShop);
            Assert.False(billing.Connected);
        }

        [Fact]
        public void Info_TheIconOpensThePageAndATapOutsideClosesIt()
        {
            host.Tap(Center(game.infoIconRect));
            Assert.True(Game1.isShowInfo);
            // The top-left corner lies outside the info page.
            host.Tap(new Vector2(4, 4));
            Assert.False(Game1.isShowInfo);
        }

        /// <summary>
        /// Counts ad closes and still forwards each one, so the game's own handling keeps running.
        /// </summary>
        class CountingListener : AdListener
        {
            readonly AdListener inner;
            public int closed;
            public CountingListener(AdListener inner) { this.inner = inner; }
            public override void OnAdClosed() { closed++; inner.OnAdClosed(); }
        }

        [Fact]
        public void Ads_OffLevelTheTimerShowsTheLoadOverlayThenTheAdAndItsCloseResumes()
        {
            CountingListener listener = host.Run(() =>
            {
                // Ends premium, so ads are shown.
                player.premiumExpirationDate = DateTime.Now.AddDays(-1);
                player.checkPremium();
                CountingListener l = new CountingListener(host.Activity.myIntAd.AdListener);
                host.Activity.myIntAd.AdListener = l;
                // Set high enough that the ad starts loading within two frames.
                game.showAdTimer = 481;
                return l;
            });
            host.Frames(2);
            Assert.True(game.isLoadAd);
            // Waits up to 5 for the ad to close.
            host.WaitFor(() => listener.closed == 1, 5);
            host.Frames(2);
            Assert.False(game.isLoadAd);
            Assert.False(game.isShowAd);
            Assert.True(host.Activity.myIntAd.IsLoaded);
            // The close resumes the game and restarts the timer.
            Assert.True(game.showAdTimer < 5);
        }

        [Fact]
        public void Billing_PurchasesAreConsumedOnConnectAndSavedNothingWithoutAndPremiumEnds()
        {
            // connectBilling is a private method of the activity, called by reflection.
            System.Reflection.MethodInfo connect = typeof(Activity1).GetMethod("connectBilling", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            int lifes = host.Run(() =>
            {
                player.premiumExpirationDate = DateTime.Now.AddDays(-1);
                player.checkPremium();
                connect.Invoke(host.Activity, null);
                return player.numberOfLifes;
            });
            Assert.Equal(1, player.maxNumberOfHearts);
            Assert.False(player.isPremium);

            foreach (string id in new[] { "item.golden_heart.5", "item.heart_container.2", "premium.day.7" })
            {
                // Queues purchases that the next connect consumes and applies.
                InAppBillingHandler.unconsumedPurchases.Add(new Purchase { ProductId = id });
            }
            host.Run(() => connect.Invoke(host.Activity, null));
            Assert.Empty(InAppBillingHandler.unconsumedPurchases);
            PlayerData saved = Reloaded();
            Assert.Equal(lifes + 5, saved.numberOfLifes);
            Assert.Equal(2, saved.maxNumberOfHearts);
            // Seven days of premium from now, allowing for run time.
            Assert.InRange((saved.premiumExpirationDate - DateTime.Now).TotalDays, 6.99, 7.01);
            Assert.True(player.isPremium);

            host.Run(() =>
            {
                // Ended one second ago, so checkPremium turns premium off.
                player.premiumExpirationDate = DateTime.Now.AddSeconds(-1);
                player.checkPremium();
            });
            Assert.False(player.isPremium);
            Assert.Equal("No Premium", player.getRemainingPremium());
            host.Run(() =>
            {
                ((InAppBillingServiceConnection)GameHost.Field(host.Activity, "_serviceConnection")).Disconnect();
                // Undoes the purchases so later tests start from one container and the old heart
                // count.
                player.hasSeccondHeart = false;
                player.setMaxNumberOfHearts(1);
                player.numberOfLifes = lifes;
            });
        }

        [Fact]
        public void NavigationBar_IsHiddenAgainAfterSixSeconds()
        {
            Android.Widget.FrameLayout layout = (Android.Widget.FrameLayout)GameHost.Field(host.Activity, "FLayout");
            host.Run(() =>
            {
                layout.SystemUiVisibility = Android.Views.StatusBarVisibility.Visible;
                // Just under six seconds, so the next frames cross the limit and hide the
                // navigation bar again.
                typeof(Game1).GetField("hideNavBarTimer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(game, 5.99f);
            });
            host.Frames(3);
            Assert.Equal((Android.Views.StatusBarVisibility)(Android.Views.SystemUiFlags.ImmersiveSticky | Android.Views.SystemUiFlags.HideNavigation), layout.SystemUiVisibility);
        }

        #endregion
    }
}
