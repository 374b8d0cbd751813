/*
 * Loads the game's images and one sprite font once, and holds them in static properties for the
 * rest of the game to read. loadTextures fills these properties. Most images are decoded straight
 * from PNG files by loadTexture, which opens each file as a stream and builds a Texture2D on the
 * given GraphicsDevice. The font goes through the ContentManager passed in. A group of path
 * strings for item sheets, tile sets and water is only recorded here, not loaded. Every setter is
 * private, so the properties stay null until loadTextures has run with a live GraphicsDevice.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner
{
    /// <summary>
    /// Static, so one set of assets is shared by the whole process, and each new call to
    /// loadTextures replaces the references every reader sees.
    /// </summary>
    public static class MyTextures
    {
        //Item Textures
        public static Texture2D defaultItems { get; private set; }
        /// <summary>
        /// These path strings start at the title container root and include the "Content/" prefix
        /// and ".png" extension. That is the same form loadTexture takes, so any of them can be
        /// passed to it unchanged.
        /// </summary>
        public static string defaultItemPath { get; private set; }

        public static string defaultMapPath { get; private set; }

        /// <summary>
        /// loadTextures gives this the same string as defaultMapPath, so the day and night default
        /// tile sets resolve to one image.
        /// </summary>
        public static string defaultMapNightPath { get; private set; }

        public static string defaultWaterPath { get; private set;  }

        public static string defaultWaterSurfacePath { get; private set; }

        /// <summary>
        /// Set to the same file as defaultItemPath, so the cyber and default sets share one item
        /// sheet, while their map and water paths differ.
        /// </summary>
        public static string cyberItemPath { get; private set; }

        public static string cyberMapPath { get; private set; }

        /// <summary>
        /// Like the default pair, this holds the same string as cyberMapPath.
        /// </summary>
        public static string cyberMapNightPath { get; private set; }

        public static string cyberWaterPath { get; private set; }

        public static string cyberWaterSurfacePath { get; private set; }

        /// <summary>
        /// Day and night backgrounds come from two separate files, background-proto and
        /// background-proto-night.
        /// </summary>
        public static Texture2D background01 { get; private set; }
        public static Texture2D background01Night { get; private set; }

        /// <summary>
        /// Each facing direction and pose of the player is its own image file. None of these
        /// textures is built from another at load time.
        /// </summary>
        public static Texture2D FemalePlayerLeft { get; private set; }
        public static Texture2D FemalePlayerRight { get; private set; }

        public static Texture2D FemalePlayerLeftCringe { get; private set; }
        public static Texture2D FemalePlayerRightCringe { get; private set; }

        public static Texture2D FemalePlayerLeftSwimming { get; private set; }
        public static Texture2D FemalePlayerRightSwimming { get; private set; }

        public static Texture2D FemalePlayerUp { get; private set; }
        public static Texture2D FemalePlayerDown { get; private set; }

        public static Texture2D FemalePlayerFinishPose { get; private set; }



        /// <summary>
        /// The plain pads come from files named level-pad-&lt;colour&gt;.png.
        /// </summary>
        public static Texture2D greenPad { get; private set; }
        public static Texture2D bluePad { get; private set; }
        public static Texture2D yellowPad { get; private set; }
        public static Texture2D redPad { get; private set; }

        /// <summary>
        /// The S_ pads come from the same colours with an "s-" prefix on the file name, so the two
        /// sets are separate images.
        /// </summary>
        public static Texture2D S_GreenPad { get; private set; }
        public static Texture2D S_BluePad { get; private set; }
        public static Texture2D S_YellowPad { get; private set; }
        public static Texture2D S_RedPad { get; private set; }

        public static Texture2D blackOverlay { get; private set; }
        public static Texture2D blackScreen { get; private set; }
        public static Texture2D loadingScreen { get; private set; }
        public static Texture2D gameOverScreen { get; private set; }
        public static Texture2D gameFinnishScreen { get; private set; }
        public static Texture2D worldLockScreen { get; private set; }

        /// <summary>
        /// The only asset loaded through the content pipeline, so it needs a ContentManager where
        /// the textures need only a GraphicsDevice.
        /// </summary>
        public static SpriteFont MainFont { get; private set; }

        /// <summary>
        /// The digit in each name matches the file number: world00 is map-00.png, through world05
        /// as map-05.png.
        /// </summary>
        public static Texture2D world00 { get; private set; }
        public static Texture2D world01 { get; private set; }
        public static Texture2D world02 { get; private set; }
        public static Texture2D world03 { get; private set; }
        public static Texture2D world04 { get; private set; }
        public static Texture2D world05 { get; private set; }

		public static Texture2D arrowLeft { get; private set; }
		public static Texture2D arrowRight { get; private set; }
		public static Texture2D arrowUp { get; private set; }
		public static Texture2D arrowDown { get; private set; }
		public static Texture2D arrowUpDown { get; private set; }

        public static Texture2D quitButton { get; private set; }
        public static Texture2D infoButton { get; private set; }
        public static Texture2D shopIcon { get; private set; }
        public static Texture2D mapArrowLeft { get; private set; }
        public static Texture2D mapArrowRight { get; private set; }

        public static Texture2D blackFrame { get; private set; }
        public static Texture2D blackFrameShort { get; private set; }
        /// <summary>
        /// blackFrameBig80 is read from black-frame-big.png and blackFrameBig65 from
        /// black-frame-big-short.png. The numbers in the names appear in neither file name.
        /// </summary>
        public static Texture2D blackFrameBig80 { get; private set; }
        public static Texture2D blackFrameBig65 { get; private set; }

        public static Texture2D moneyIcon { get; private set; }
        public static Texture2D worldScoreIcon { get; private set; }
        public static Texture2D goldenHeartIcon { get; private set; }

        public static Texture2D shopBackground { get; private set; }

        public static Texture2D premiumIcon { get; private set; }
        public static Texture2D shopRedHeartIcon { get; private set; }
        public static Texture2D shopGoldenHeartIcon { get; private set; }
        public static Texture2D shopPremiumIcon { get; private set; }
        /// <summary>
        /// Each pushed icon pairs with the icon of the same name above, loaded from a file with a
        /// "-pushed" suffix.
        /// </summary>
        public static Texture2D shopRedHeartIconPushed { get; private set; }
        public static Texture2D shopGoldenHeartIconPushed { get; private set; }
        public static Texture2D shopPremiumIconPushed { get; private set; }
        public static Texture2D shop5GoldenHeart { get; private set; }
        public static Texture2D shop10GoldenHeart { get; private set; }
        public static Texture2D shopRedHeart { get; private set; }
        public static Texture2D shopPremium { get; private set; }

        public static Texture2D sign_comingSoon { get; private set; }

		public static Texture2D sparkle01 { get; private set; }
        public static Texture2D bubble01 { get; private set; }

        public static Texture2D whiteSkelletonLeft { get; private set; }
        public static Texture2D whiteSkelletonRight { get; private set; }

        public static Texture2D BlackSkelletonLeft { get; private set; }
        public static Texture2D BlackSkelletonRight { get; private set; }

        public static Texture2D SharkLeft { get; private set; }
        public static Texture2D SharkRight { get; private set; }

        /// <summary>
        /// Written only by setContentManager. Inside loadTextures the parameter with the same name
        /// hides this field, so that method reads the parameter instead.
        /// </summary>
        private static ContentManager Content;

        /// <summary>
        /// g must be a created device, because every texture is allocated on it. If any file fails
        /// to open, the exception leaves the method, and every property after that point keeps its
        /// earlier value, which is null on the first call.
        /// </summary>
        public static void loadTextures(GraphicsDevice g, ContentManager Content)
        { 
            // Plain string assignments come first. They touch no file, so these properties are set
            // even if a later load throws.
            defaultItemPath = "Content/Textures/default_items.png";
            defaultMapPath = "Content/Textures/TileSets/default_map.png";
            defaultMapNightPath = "Content/Textures/TileSets/default_map.png";
            defaultWaterPath = "Content/Textures/Fluids/water.png";
            defaultWaterSurfacePath = "Content/Textures/Fluids/water-surface.png";
            cyberItemPath = "Content/Textures/default_items.png";
            cyberMapPath = "Content/Textures/TileSets/cyber_map.png";
            cyberMapNightPath = "Content/Textures/TileSets/cyber_map.png";
            cyberWaterPath = "Content/Textures/Fluids/cyber-water.png";
            cyberWaterSurfacePath = "Content/Textures/Fluids/cyber-water-surface.png";

            // From here on each load can throw, so the order of these lines decides which
            // properties are filled before a failure.
            defaultItems = MyTextures.loadTexture(g, "Content/Textures/default_items.png");

            background01 = MyTextures.loadTexture(g, "Content/Textures/background-proto.png");
            background01Night = MyTextures.loadTexture(g, "Content/Textures/background-proto-night.png");

            // Left and right images are loaded as pairs from char-<state>-left/right files. The
            // swimming pair puts the state before the direction instead.
            FemalePlayerLeft = MyTextures.loadTexture(g, "Content/Textures/char-left.png");
            FemalePlayerRight = MyTextures.loadTexture(g, "Content/Textures/char-right.png");

            FemalePlayerLeftCringe = MyTextures.loadTexture(g, "Content/Textures/char-left-cringe.png");
            FemalePlayerRightCringe = MyTextures.loadTexture(g, "Content/Textures/char-right-cringe.png");

            FemalePlayerLeftSwimming = MyTextures.loadTexture(g, "Content/Textures/char-swimming-left.png");
            FemalePlayerRightSwimming = MyTextures.loadTexture(g, "Content/Textures/char-swimming-right.png");

            FemalePlayerUp = MyTextures.loadTexture(g, "Content/Textures/char-up.png");
            FemalePlayerDown = MyTextures.loadTexture(g, "Content/Textures/char-down.png");

            FemalePlayerFinishPose = MyTextures.loadTexture(g, "Content/Textures/char-finnish-pose.png");

            greenPad = MyTextures.loadTexture(g, "Content/Textures/level-pad-green.png");
            bluePad = MyTextures.loadTexture(g, "Content/Textures/level-pad-blue.png");
            yellowPad = MyTextures.loadTexture(g, "Content/Textures/level-pad-yellow.png");
            redPad = MyTextures.loadTexture(g, "Content/Textures/level-pad-red.png");

            S_GreenPad = MyTextures.loadTexture(g, "Content/Textures/s-level-pad-green.png");
            S_BluePad = MyTextures.loadTexture(g, "Content/Textures/s-level-pad-blue.png");
            S_YellowPad = MyTextures.loadTexture(g, "Content/Textures/s-level-pad-yellow.png");
            S_RedPad = MyTextures.loadTexture(g, "Content/Textures/s-level-pad-red.png");

            // quitButton and infoButton are assigned again further down from the same files. The
            // later assignment is the one that stays.
            quitButton = MyTextures.loadTexture(g, "Content/Textures/Interface/quit.png");
            infoButton = MyTextures.loadTexture(g, "Content/Textures/Interface/Info.png");

            blackOverlay = MyTextures.loadTexture(g, "Content/Textures/black_overlay.png");

            blackScreen = MyTextures.loadTexture(g, "Content/Textures/black_screen.png");
            loadingScreen = MyTextures.loadTexture(g, "Content/Textures/loading-screen.png");
            gameOverScreen = MyTextures.loadTexture(g, "Content/Textures/game-over.png");
            gameFinnishScreen = MyTextures.loadTexture(g, "Content/Textures/finnish-layer.png");
            worldLockScreen = MyTextures.loadTexture(g, "Content/Textures/lock.png");

            // Resolves to the Content parameter, not the static field. The asset name has no
            // "Content/" prefix or extension, because ContentManager looks it up under its own
            // RootDirectory as a built asset.
            MainFont = Content.Load<SpriteFont>("Fonts/main");

            // Each map is a separate texture, so all six are in memory at once after this method.
            world00 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-00.png");
            world01 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-01.png");
            world02 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-02.png");
            world03 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-03.png");
            world04 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-04.png");
            world05 = MyTextures.loadTexture(g, "Content/Textures/Maps/map-05.png");

			// These arrows and shopIcon all come from the Interface folder, like the buttons and
			// frames below.
			arrowLeft = MyTextures.loadTexture(g, "Content/Textures/Interface/arrow-left.png");
			arrowRight = MyTextures.loadTexture(g, "Content/Textures/Interface/arrow-right.png");
			arrowUp = MyTextures.loadTexture(g, "Content/Textures/Interface/arrow-up.png");
			arrowDown = MyTextures.loadTexture(g, "Content/Textures/Interface/arrow-down.png");
			arrowUpDown = MyTextures.loadTexture(g, "Content/Textures/Interface/arrow-up-down.png");
            shopIcon = MyTextures.loadTexture(g, "Content/Textures/Interface/shop-icon.png");

            mapArrowLeft = MyTextures.loadTexture(g, "Content/Textures/Interface/map-arrow-left.png");
            mapArrowRight = MyTextures.loadTexture(g, "Content/Textures/Interface/map-arrow-right.png");

            quitButton = MyTextures.loadTexture(g, "Content/Textures/Interface/quit.png");
            infoButton = MyTextures.loadTexture(g, "Content/Textures/Interface/Info.png");

            blackFrame = MyTextures.loadTexture(g, "Content/Textures/Interface/black-frame.png");
            blackFrameShort = MyTextures.loadTexture(g, "Content/Textures/Interface/black-frame-short.png");
            blackFrameBig80 = MyTextures.loadTexture(g, "Content/Textures/Interface/black-frame-big.png");
            blackFrameBig65 = MyTextures.loadTexture(g, "Content/Textures/Interface/black-frame-big-short.png");

            // The three 32-suffixed icons share one folder and naming pattern, each icon_32.png.
            moneyIcon = MyTextures.loadTexture(g, "Content/Textures/Interface/money_icon_32.png");
            worldScoreIcon = MyTextures.loadTexture(g, "Content/Textures/Interface/world_money_icon_32.png");
            goldenHeartIcon = MyTextures.loadTexture(g, "Content/Textures/Interface/golden_heart_icon_32.png");

            shopBackground = MyTextures.loadTexture(g, "Content/Textures/shop-background.png");

            premiumIcon = MyTextures.loadTexture(g, "Content/Textures/premium-icon.png");
            shopRedHeartIcon = MyTextures.loadTexture(g, "Content/Textures/heart-container-icon.png");
            shopGoldenHeartIcon = MyTextures.loadTexture(g, "Content/Textures/gold-heart-icon.png");
            shopPremiumIcon = MyTextures.loadTexture(g, "Content/Textures/premium-shop-icon.png");

            // Loaded right after the three unpushed shop icons.
            shopRedHeartIconPushed = MyTextures.loadTexture(g, "Content/Textures/heart-container-icon-pushed.png");
            shopGoldenHeartIconPushed = MyTextures.loadTexture(g, "Content/Textures/gold-heart-icon-pushed.png");
            shopPremiumIconPushed = MyTextures.loadTexture(g, "Content/Textures/premium-shop-icon-pushed.png");

            // Two golden-heart bundles, a heart container and a premium offer, each its own image
            // rather than a composite of the icons above.
            shop5GoldenHeart = MyTextures.loadTexture(g, "Content/Textures/shop-5-golden-hearts.png");
            shop10GoldenHeart = MyTextures.loadTexture(g, "Content/Textures/shop-10-golden-hearts.png");
            shopRedHeart = MyTextures.loadTexture(g, "Content/Textures/shop-heart-container.png");
            shopPremium = MyTextures.loadTexture(g, "Content/Textures/shop-premium.png");

            sign_comingSoon = MyTextures.loadTexture(g, "Content/Textures/wooden-sign_coming-soon.png");

          	// Sparkle and bubble come from the Sprites folder. Each is one texture in one
          	// property.
          	sparkle01 = MyTextures.loadTexture(g, "Content/Textures/Sprites/sparkle.png");
            bubble01 = MyTextures.loadTexture(g, "Content/Textures/Sprites/bubble.png");


            // Every enemy gets a left and a right image from the Enemies folder, loaded in pairs
            // like the player.
            whiteSkelletonLeft = MyTextures.loadTexture(g, "Content/Textures/Enemies/white-skelleton-left.png");
            whiteSkelletonRight = MyTextures.loadTexture(g, "Content/Textures/Enemies/white-skelleton-right.png");

            BlackSkelletonLeft = MyTextures.loadTexture(g, "Content/Textures/Enemies/black-skelleton-left.png");
            BlackSkelletonRight = MyTextures.loadTexture(g, "Content/Textures/Enemies/black-skelleton-right.png");

            SharkLeft = MyTextures.loadTexture(g, "Content/Textures/Enemies/shark-left.png");
            SharkRight = MyTextures.loadTexture(g, "Content/Textures/Enemies/shark-right.png");
        }

        /// <summary>
        /// Independent of loadTextures. It can be called before or after it, and it does not change
        /// which manager loads MainFont.
        /// </summary>
        public static void setContentManager(ContentManager contentManager)
        {
            Content = contentManager;
        }

        /// <summary>
        /// Public, so other code can load one of the stored path strings the same way. The caller
        /// gets a texture that no ContentManager tracks, so ContentManager.Unload will not free it.
        /// </summary>
        public static Texture2D loadTexture(GraphicsDevice g, string path)
        {

            // OpenStream throws if the path cannot be opened under the title location. Nothing is
            // caught here, so the failure reaches loadTextures unchanged.
            using (Stream stream = TitleContainer.OpenStream(path))
            {
                // FromStream has read the whole image before this returns. The using block can
                // then dispose the stream on exit without affecting the texture, even though the
                // return is inside it.
                return Texture2D.FromStream(g, stream);
            }
        }
    }
}
