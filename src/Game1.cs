/*
 * Runs a landscape, full-screen MonoGame game that loads shared textures, audio, save data and
 * worlds, then each frame routes touch input to exactly one of the active world, the shop or the
 * info page. Static fields hold screen size and scale, pause and overlay flags, and counters that
 * other classes read. Platform behaviour such as exit, hiding the navigation bar, interstitial ads
 * and shop connection is reached only through delegates that the host sets with the set methods.
 * Dialogs run as async void methods that hold isPause true until the player answers, which freezes
 * world and overlay updates meanwhile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System;

namespace MoneyRunner
{
    public class Game1 : Game
    {
        const bool DEBUG = false;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;        

        public static float screenWidth;
        public static float screenHeight;
        public static float screenRatio;
        public static float screenScale;

        public static GameData gameData { get; private set; }        

        public static Random random;

        //Game engine variables
        public string activeDimension;
        /// <summary>
        /// Key passed to Dimensions.getWorld on every update and draw; LoadContent starts it at the
        /// first world of Dimensions.betaDim.
        /// </summary>
        public int activeWorldId;

        //Acitivty Action
        public Action EXIT;
        /// <summary>
        /// Update invokes this every 6 seconds of game time, so setHideNavbarAction must be called
        /// before the first such interval or the delegate call throws.
        /// </summary>
        public Action HIDE_NAVBAR;
        /// <summary>
        /// Invoked once per ad cycle, after the "Load Ad..." overlay has shown for just over a
        /// second.
        /// </summary>
        public Action SHOW_INT_AD;

        public Rectangle quitButtonRect { get; private set; }
        /// <summary>
        /// Touch area of the quit button, inset from the drawn quitButtonRect so touches near its
        /// edge do not count.
        /// </summary>
        public Rectangle quitButClickRect { get; private set; }
        /// <summary>
        /// Id of the touch that last went down on the quit area; a release triggers the button only
        /// if it has this same id.
        /// </summary>
        public int clickIdQuitButon { get; private set; }

        float hideNavBarTimer = 0;

        //Pause info
        public static bool isPause = false;

        //show loading Screen
        public bool isShowLoadingScreen = false;

        //Show Ad stuff
        public bool isShowAd = false;
        /// <summary>
        /// Threshold in seconds for showAdTimer, which counts game seconds: 30 * 16 = 480.
        /// </summary>
        const int AD_TIME = 30 * 16;
        /// <summary>
        /// Starts at 200 rather than 0, so the first ad cycle comes after 280 seconds instead of
        /// 480.
        /// </summary>
        public float showAdTimer = 200;
        public bool isLoadAd = false;
        float loadAdTimer = 0;

        //Shop
        Shop shop;
        public static bool isShowShop = false;
        public string DEBUG_INFO = "";
        public Rectangle shopIconRect { get; private set; }

        //info
        InfoPage infoPage;
        public static bool isShowInfo = false;
        public Rectangle infoIconRect { get; private set; }

        //clickHandling
        int touchId;

        //BackButton Events
        public System.Action SHOP_CONNECT;
        /// <summary>
        /// Set only through setShopEvents; the same delegate is also handed to the Shop in
        /// LoadContent.
        /// </summary>
        System.Action SHOP_DISCONNECT;
        
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
        }

        protected override void Initialize()
        {            
            base.Initialize();
        }

        protected override void LoadContent()
        {
            random = new System.Random();

            // DisplayMode gives the device resolution, which may be reported in portrait; the swap
            // below makes width always the longer side.
            screenHeight = graphics.GraphicsDevice.DisplayMode.Height;
            screenWidth = graphics.GraphicsDevice.DisplayMode.Width;

            if (screenHeight > screenWidth)
            {
                float tmp = screenHeight;
                screenHeight = screenWidth;
                screenWidth = tmp;
            }

            // All layout is authored for a 360 px tall screen; a 720 px tall display gives a scale
            // of 2.
            screenScale = screenHeight / 360f;

            // For example 1280 / 720 gives about 1.78.
            screenRatio = screenWidth / screenHeight;
            
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //load Textures
            MyTextures.loadTextures(GraphicsDevice, Content);

            //Audio
            AudioHandler.InitializeAudioHandler(Content);

            // Textures must already be loaded here, since the rectangles take their sizes from the
            // texture bounds.
            quitButtonRect = new Rectangle((int)(8 * screenScale), (int)(8 * screenScale), 
                (int)(MyTextures.quitButton.Bounds.Width * screenScale), (int)(MyTextures.quitButton.Bounds.Height * screenScale));

            Rectangle quitRect = quitButtonRect;
            // Shrinks the touch area by 2 scaled pixels on each side; at scale 2 the X moves 4 px
            // right and the width drops by 8 px.
            quitRect.X += (int)(2 * screenScale);
            quitRect.Y += (int)(2 * screenScale);
            quitRect.Width  -= (int)(4 * screenScale);
            quitRect.Height -= (int)(4 * screenScale);
            quitButClickRect = quitRect;

            gameData = new GameData();            

            gameData.LoadGame();
            // Runs after LoadGame so the premium and lives checks see the saved player data.
            gameData.playerData.checkPremium();

            MyEnemies.LoadMyEnemies();

            Dimensions.initalizeDimensions();

            // Dimensions must be initialised first, because betaDim is filled by
            // initalizeDimensions.
            activeWorldId = Dimensions.betaDim[0].worldId;

            gameData.playerData.checkLifes();

            // The Shop receives the delegate SHOP_DISCONNECT holds at this moment, so
            // setShopEvents must run before LoadContent for the shop to get it; a later call does
            // not change what the shop holds.
            shop = new Shop(SHOP_DISCONNECT);

            // Sits 4 scaled pixels from the left edge, with its bottom on the screen's bottom
            // edge.
            shopIconRect = new Rectangle((int)(4 * screenScale), (int)(screenHeight - MyTextures.shopIcon.Height * screenScale),
                (int)(MyTextures.shopIcon.Width * screenScale), (int)(MyTextures.shopIcon.Height * screenScale));

            // Placed after the shop icon: its X is the shop width plus 8 scaled pixels, which
            // leaves a 4 scaled pixel gap since the shop icon starts at 4.
            infoIconRect = new Rectangle((int)(shopIconRect.Width + 8 * screenScale), (int)(screenHeight - MyTextures.infoButton.Height * screenScale),
                (int)(MyTextures.infoButton.Width * screenScale), (int)(MyTextures.infoButton.Height * screenScale));

            infoPage = new InfoPage();
        }

        int updates;
        int frames;
        /// <summary>
        /// Seconds gathered since the last fps and ups sample; reset to 0 with both counters once
        /// it reaches 1.
        /// </summary>
        float time = 0;
        public static float fps;
        public static float ups;
               
        protected override void Update(GameTime gameTime)
        {            
            updates++;
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (time >= 1)
            {
                // Divides by the real elapsed window, not by exactly 1; 61 updates over 1.01 s
                // give about 60.4.
                ups = updates / time;
                fps = frames / time;

                updates = 0;
                frames = 0;
                time = 0;
            }

            DateTime now = DateTime.Now;

            // While a dialog is open, a held or repeated Back or Escape asks nothing more.
            if (!isPause && (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
                    Keyboard.GetState().IsKeyDown(Keys.Escape))) { askCloseApp(); }

            // Interval in seconds between lives checks: 720 for normal players, 360 for premium
            // ones.
            float lifeTime = 720f;

            if (gameData.playerData.isPremium) { lifeTime = 360f; }

            // The extra 0.2 s gives checkLifes some margin past the interval; a premium player
            // last checked 361 s ago gets 361 > 360.2 and is rechecked.
            if ((float)(now - gameData.playerData.lastCheckForLifes).TotalSeconds > lifeTime + 0.2f)
            {
                gameData.playerData.checkPremium();
                gameData.playerData.checkLifes();
            }

            hideNavBarTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (hideNavBarTimer > 6)
            {
                HIDE_NAVBAR();
                hideNavBarTimer = 0;
            }
            
			if (!gameData.playerData.isPremium)
            {
                // The ad timer does not advance while an ad is showing.
                if (!isShowAd) { showAdTimer += (float)gameTime.ElapsedGameTime.TotalSeconds; }
                if (showAdTimer > AD_TIME)
                {
                    // Ads never start during a level; at the threshold inside a level the timer
                    // steps back 6 seconds, so the check repeats about every 6 seconds until the
                    // player leaves.
                    if (!Dimensions.getWorld(activeWorldId).isPlayLevel)
                    {

                        showAdTimer = 0;
                        isLoadAd = true;
                        loadAdTimer = 0;
                    }
                    else
                    {
                        showAdTimer -= 6;
                    }
                }
            }

            // For just over one second the Draw overlay shows "Load Ad..." before SHOW_INT_AD is
            // invoked, and this happens once, because isLoadAd is cleared first.
            if (isLoadAd)
            {
                if (loadAdTimer > 1.0f) { isLoadAd = false; SHOW_INT_AD(); }
                else { loadAdTimer += (float)gameTime.ElapsedGameTime.TotalSeconds; }
            }

            TouchCollection touchCollection = TouchPanel.GetState();

            // Own buttons take touches only while no dialog, shop or info page is open.
            if (!isPause && !isShowShop && !isShowInfo)
            {

                foreach (TouchLocation tl in touchCollection)
                {
                    #region checkOwnButtons

                    // Press and release must both land in the area with the same touch id, so a
                    // finger that slides off before lifting does nothing.
                    if (quitButClickRect.Contains(tl.Position))
                    {
                        if (tl.State == TouchLocationState.Pressed)
                        {
                            clickIdQuitButon = tl.Id;
                        }

                        if (tl.State == TouchLocationState.Released && clickIdQuitButon == tl.Id)
                        {
                            // During a level the quit button leaves the level; outside a level it
                            // offers to close the app.
                            if (Dimensions.getWorld(activeWorldId).isPlayLevel)
                            {
                                // No leave dialog is offered while the player is dead or the game is over.
                                if (!Dimensions.getWorld(activeWorldId).level.player.isDeath && !Dimensions.getWorld(activeWorldId).level.isGameOver) { askCloseLevel(); }
                            }
                            else
                            {
                                askCloseApp();
                            }
                        }
                    }

                    // Shop and info icons work only outside a level, matching Draw, which shows
                    // them only then.
                    if (shopIconRect.Contains(tl.Position) && !Dimensions.getWorld(activeWorldId).isPlayLevel)
                    {
                        if (tl.State == TouchLocationState.Pressed)
                        {
                            // Shop and info icons share touchId, so a press on one and a release
                            // on the other with the same id does not trigger either.
                            touchId = tl.Id;
                        }

                        if (tl.State == TouchLocationState.Released && touchId == tl.Id)
                        {
                            // This block only runs while the shop is closed, so the toggle here
                            // opens it and calls SHOP_CONNECT.
                            isShowShop = !isShowShop;

                            if (isShowShop) { SHOP_CONNECT(); }
                            else { SHOP_DISCONNECT(); }
                        }
                    }

                    if (infoIconRect.Contains(tl.Position) && !Dimensions.getWorld(activeWorldId).isPlayLevel)
                    {
                        if (tl.State == TouchLocationState.Pressed)
                        {
                            touchId = tl.Id;
                        }

                        if (tl.State == TouchLocationState.Released && touchId == tl.Id)
                        {
                            isShowInfo = !isShowInfo;
                        }
                    }

                    #endregion
                }
            }

            // Exactly one thing updates per frame, in this order of priority: the world when
            // nothing covers it, else the shop unless the loading screen is up, else the info
            // page; while paused none of them runs.
            if (!isPause && !isShowShop && !isShowInfo)
            {
                Dimensions.getWorld(activeWorldId).Update(gameTime, touchCollection, this);
            }
            else if (isShowShop && !isShowLoadingScreen)
            {
                shop.Update(touchCollection, gameTime);
            }
            else if (isShowInfo)
            {
                 infoPage.Update(touchCollection, gameTime);
            }

            base.Update(gameTime);
        }
                
        protected override void Draw(GameTime gameTime)
        {
            // Counted here and read by Update, which turns it into fps once a second.
            frames++;

            GraphicsDevice.Clear(Color.CornflowerBlue);

            //-----------spriteBatch.Begin
            // Sprites are drawn in call order: sorted FrontToBack, the level background (depth
            // 0.5) was drawn last and covered the whole level.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullCounterClockwise);

            // The world is drawn first and its interface later, so the shop and info page sit
            // between the world and its interface layer.
            Dimensions.getWorld(activeWorldId).Draw(spriteBatch);

            spriteBatch.Draw(MyTextures.quitButton, quitButtonRect, MyTextures.quitButton.Bounds, Color.Red, 0, Vector2.Zero, SpriteEffects.None, 0);

            // Shop and info icons are drawn only outside a level, the same condition under which
            // Update lets them react.
            if (!Dimensions.getWorld(activeWorldId).isPlayLevel)
            {
                spriteBatch.Draw(MyTextures.shopIcon, shopIconRect, MyTextures.shopIcon.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                spriteBatch.Draw(MyTextures.infoButton, infoIconRect, MyTextures.infoButton.Bounds, Color.DarkRed, 0, Vector2.Zero, SpriteEffects.None, 0);
            }

            if (isShowInfo)
            {
                infoPage.Draw(spriteBatch);

            }

            if (isShowShop)
            {
                shop.Draw(spriteBatch);
            }

            Dimensions.getWorld(activeWorldId).drawInterface(spriteBatch);

            if (isShowLoadingScreen)
            {
                spriteBatch.Draw(MyTextures.loadingScreen, new Rectangle(0, 0, (int)screenWidth, (int)screenHeight), 
                    MyTextures.loadingScreen.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            }

            // Drawn last, so the black overlay and text cover everything else, including the
            // loading screen.
            if (isLoadAd || isShowAd)
            {
                string text = "Load Ad...";
                Vector2 center = new Vector2(screenWidth / 2f, screenHeight / 2f);
                // The text is measured at the same 0.5 * screenScale it is drawn with, so
                // subtracting half its size centres it on the screen.
                Vector2 size = MyTextures.MainFont.MeasureString(text) * 0.5f * screenScale;
                spriteBatch.Draw(MyTextures.blackOverlay, new Rectangle(0, 0, (int)screenWidth, (int)screenHeight), MyTextures.blackOverlay.Bounds, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                spriteBatch.DrawString(MyTextures.MainFont, text, center - size / 2f, Color.White, 0, Vector2.Zero, 0.5f * screenScale, SpriteEffects.None, 0);
            }

            // Cleared each frame, so any debug text has to be built again before the next draw.
            DEBUG_INFO = "";

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public void clearShopItems() { shop.clearShopitems(); }
        /// <summary>
        /// Item goes to the shop page named by shopName; any other name is ignored.
        /// </summary>
        public void addShopItem(ShopItem item, string shopName)
        {
            if (shopName == "goldenHeart") { shop.goldenHeartSite.addItem(item); }
            else if (shopName == "redHeart") { shop.redHeartSite.addItem(item); }
            else if (shopName == "premium") { shop.premiumSite.addItem(item); }
        }

        /// <summary>
        /// Both delegates are called from Update when the shop icon is released, and
        /// SHOP_DISCONNECT also goes into the Shop, so this must run before LoadContent.
        /// </summary>
        public void setShopEvents(System.Action connectShop, System.Action disconnectShop)
        {
            SHOP_CONNECT = connectShop;
            SHOP_DISCONNECT = disconnectShop;
        }

        public void setExitEvent(Action getExitAction)
        {
            EXIT = getExitAction;
        }

        public void setHideNavbarAction(Action hideNavbar)
        {
            HIDE_NAVBAR = hideNavbar;
        }

        public void setShowIntAdAction(Action showIntAdAction)
        {
            SHOW_INT_AD = showIntAdAction;
        }


        /// <summary>
        /// isPause stays true while the dialog is open, which also blocks a second dialog from Back
        /// or Escape in Update.
        /// </summary>
        public async void askCloseApp()
        {
            isPause = true;

            var result = await MessageBox.Show(Language.exitText.Find(x => x.country == Language.CountryId).text,
                Language.closeAppText.Find(x => x.country == Language.CountryId).text,
                new[] { Language.yesText.Find(x => x.country == Language.CountryId).text
                      , Language.noText.Find(x => x.country == Language.CountryId).text
                      , Language.hideText.Find(x => x.country == Language.CountryId).text});

            // Buttons are yes, no, hide in that order: 0 calls the host EXIT action, 2 ends the
            // game with Game.Exit, and any other result just resumes.
            switch(result)
            {
                case 0:
                    EXIT();
                    break;
                case 2:
                    Exit();
                    break;
            }

            isPause = false;
        }

        /// <summary>
        /// Leaves the level only on a yes that comes more than 1.5 seconds after the dialog opened;
        /// an earlier yes shows the dialog again, and no closes it at once.
        /// </summary>
        public async void askCloseLevel()
        {
            isPause = true;

            DateTime now = DateTime.Now;

            // Deadline before which a yes does not count, so a fast tap cannot leave the level by
            // accident.
            now = now.AddMilliseconds(1500);

            while (true)
            {
                var r = await MessageBox.Show(Language.exitText.Find(x => x.country == Language.CountryId).text,
                Language.closeLevelText.Find(x => x.country == Language.CountryId).text,
                new[] { Language.yesText.Find(x => x.country == Language.CountryId).text
                      , Language.noText.Find(x => x.country == Language.CountryId).text});

                // Example: yes at 0.8 s fails both tests and loops; yes at 2 s passes the deadline
                // and leaves the level; no at any time just breaks.
                if (r == 1 || now < DateTime.Now)
                {
                    if (r == 0)
                    {
                        // Clearing isPlayLevel returns the world to its non-level state, and the
                        // level music is stopped with it.
                        Dimensions.getWorld(activeWorldId).isPlayLevel = false;
                        AudioHandler.stopLevelMusic();
                    }

                    break;
                }
            }

            isPause = false;
        }

        /// <summary>
        /// Pauses the game until the single ok button closes the dialog.
        /// </summary>
        public async void showErrorMsg(string msg)
        {
            isPause = true;

            await MessageBox.Show("Error",
                    msg,
                    new[] { "ok" });

            isPause = false;
        }
    }


}
