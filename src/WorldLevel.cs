/*
 * Represents one level pad on a world map: its id and neighbour ids, map rectangle, score ceiling,
 * the axis order for moving toward neighbours, and state flags. Draw picks a coloured pad texture
 * from the availability, cleared and perfect flags, uses the S_ variant for special levels and
 * overlays a coming-soon sign when locked. getWayPoint and getBackWayPoint turn the pad position
 * and an axis string into two single-axis waypoints.
 */
using System.Collections.Generic;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MoneyRunner
{
    using Rectangle = Microsoft.Xna.Framework.Rectangle;
    using Color = Microsoft.Xna.Framework.Color;

    public class WorldLevel
    {
        public int maxScore { get; private set; }
        public int levelId { get; private set; }
        public int nextLevelId { get; private set; }
        public int prevLevelId { get; private set; }
        public string levelName { get; private set; }
        public string firstAxisToNextPoint { get; private set; }
        public string firstAxisToPrevPoints { get; private set; }

        private Rectangle _positionRectanle;

        public Rectangle positionRectangle {
            get { return _positionRectanle; }

            private set { _positionRectanle = value; }
        }
     
        /// <summary>
        /// These three state flags are public fields set from outside; the constructors leave them
        /// false, so a new pad draws red.
        /// </summary>
        public bool isLevelAvailable = false;
        public bool isLevelCleared = false;
        public bool isLevelPerfekt = false;

        public bool isSpecialLevel { get; private set; }
        public bool isLevelLocked { get; private set; }

        /// <summary>
        /// Builds an ordinary, unlocked pad; isSpecialLevel is false.
        /// </summary>
        public WorldLevel(int id, int prevId, int nextId, string name, Rectangle positionRectanle, string firstAxisToNextPoint, string firstAxisToPrevPoints, int maxScore) {
            this.levelId = id;
            this.nextLevelId = nextId;
            this.prevLevelId = prevId;
            this.levelName = name;
            this.positionRectangle = positionRectanle;
            this.firstAxisToNextPoint = firstAxisToNextPoint;
            this.firstAxisToPrevPoints = firstAxisToPrevPoints;
            this.maxScore = maxScore;


            this.isSpecialLevel = false;
            this.isLevelLocked = false;
        }

        /// <summary>
        /// Same as the other constructor, except mustHaveForNextLevel becomes isSpecialLevel.
        /// </summary>
        public WorldLevel(int id, int prevId, int nextId, string name, Rectangle positionRectanle, string firstAxisToNextPoint, string firstAxisToPrevPoints, int maxScore, bool mustHaveForNextLevel){
            this.levelId = id;
            this.nextLevelId = nextId;
            this.prevLevelId = prevId;
            this.levelName = name;
            this.positionRectangle = positionRectanle;
            this.firstAxisToNextPoint = firstAxisToNextPoint;
            this.firstAxisToPrevPoints = firstAxisToPrevPoints;
            this.maxScore = maxScore;

            this.isSpecialLevel = mustHaveForNextLevel;
            this.isLevelLocked = false;
        }

        

        public void Draw(SpriteBatch sb, Vector2 offset, float scale) {


            // Map coordinates are shifted by offset and then scaled, and the size is scaled too: a
            // pad at (222, 87) with offset (100, 0) and scale 2 lands at (244, 174) sized 64x64.
            Rectangle targetRect = new Rectangle((int)((positionRectangle.X - offset.X) * scale), (int)((positionRectangle.Y - offset.Y) * scale), (int)(positionRectangle.Width * scale), (int)(positionRectangle.Height * scale));
            
            // Colour by state: red when unavailable, yellow when available but not cleared, blue
            // when cleared, green when also perfect. The perfect flag is only looked at for
            // cleared pads.
            if (isLevelAvailable) {

                if (isLevelCleared) {

                    if (isLevelPerfekt) {

                        if(isSpecialLevel)
                            sb.Draw(MyTextures.S_GreenPad, targetRect, MyTextures.greenPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                        else
                            sb.Draw(MyTextures.greenPad, targetRect, MyTextures.greenPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);

                    }else {
                        if(isSpecialLevel)
                            sb.Draw(MyTextures.S_BluePad , targetRect, MyTextures.greenPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                        else
                            sb.Draw(MyTextures.bluePad, targetRect, MyTextures.bluePad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);


                    }


                }else{

                    if(isSpecialLevel)
                        sb.Draw(MyTextures.S_YellowPad , targetRect, MyTextures.greenPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                    else
                        sb.Draw(MyTextures.yellowPad, targetRect, MyTextures.yellowPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);



                }

            }else{

                if(isSpecialLevel)
                    sb.Draw(MyTextures.S_RedPad , targetRect, MyTextures.greenPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                else
                    sb.Draw(MyTextures.redPad, targetRect, MyTextures.redPad.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);

             

            }

            // Drawn after the pad so the sign sits on top.
            if (isLevelLocked) {
                // A 64-unit sign shifted 16 left over a 32-unit pad is centred horizontally, since
                // (32 - 64) / 2 = -16; the 38 upward shift lifts it above the pad.
                Rectangle lockRect = new Rectangle((int)(targetRect.X - 16*scale), (int)(targetRect.Y - 38*scale), (int)(64*scale), (int)(64*scale));

                sb.Draw(MyTextures.sign_comingSoon, lockRect, MyTextures.sign_comingSoon.Bounds, Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
                
            }

        }

        /// <summary>
        /// Returns the unscaled top-left corner of the map rectangle.
        /// </summary>
        public Vector2 getPosition() {
            return new Vector2(positionRectangle.X, positionRectangle.Y);
        }

        /// <summary>
        /// Returns this so the call can be chained inside a list Add.
        /// </summary>
        public WorldLevel lockLevel() {
            isLevelLocked = true;
            return this;
        }

        /// <summary>
        /// Each waypoint takes one coordinate of the pad and leaves the other at zero; "x" puts the
        /// X step first, and any other value, an empty string included, puts Y first. A pad at
        /// (222, 87) with "x" gives (222, 0) then (0, 87).
        /// </summary>
        public List<WayPoint> getWayPoint() {
            List<WayPoint> wayPoints = new List<WayPoint>();

            if (firstAxisToNextPoint == "x") {

                wayPoints.Add(new WayPoint(new Vector2(positionRectangle.X, 0)));
                wayPoints.Add(new WayPoint(new Vector2(0, positionRectangle.Y)));
            
            }else{

                wayPoints.Add(new WayPoint(new Vector2(0 , positionRectangle.Y)));
                wayPoints.Add(new WayPoint(new Vector2(positionRectangle.X , 0)));
            
            }

            return wayPoints;
        }

        /// <summary>
        /// Same construction, driven by firstAxisToPrevPoints.
        /// </summary>
        public List<WayPoint> getBackWayPoint(){
            List<WayPoint> wayPoints = new List<WayPoint>();

            if (firstAxisToPrevPoints == "x") {

                wayPoints.Add(new WayPoint(new Vector2(positionRectangle.X, 0)));
                wayPoints.Add(new WayPoint(new Vector2(0, positionRectangle.Y)));
            
            }else {
                wayPoints.Add(new WayPoint(new Vector2(0, positionRectangle.Y)));
                wayPoints.Add(new WayPoint(new Vector2(positionRectangle.X, 0)));
            }

            return wayPoints;
        }

    }
}
