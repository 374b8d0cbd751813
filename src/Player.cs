/*
 * Runs and draws the player of a touch-controlled side-scrolling platformer. On-screen arrow
 * touches drive walking, a double-tap run, jumping, crouching, swimming and a double-tap downward
 * stomp. Update then moves the player, picks the chunks near it, resolves collisions with blocks,
 * enemies, items and event blocks, and ticks the air, life and invulnerability timers. Positions
 * are world pixels measured at the player's feet, bottom centre; tiles are 32 pixels, and chunk,
 * block and item grid coordinates are multiplied by 32. Several flags (isOnGround, canJump,
 * isCringeForced, isCollideBottom, isInFluid) are cleared inside Update and set again by the
 * collision helpers, so between calls they describe the last frame. Draw, DrawOverAhead and DrawUI
 * read this state and scale world units by Game1.screenScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace MoneyRunner
{
    /// <summary>
    /// Holds input state, physics, health and air, and the sprite and HUD layout in one object.
    /// Update should run before the draw methods so they show the resolved position and pose.
    /// </summary>
    public class Player
    {

        /// <summary>
        /// Bottom-centre of the player in world pixels. getCollideBox builds every collision box
        /// upward from it, and the sprite origins (12,48) and (20,27) pin the frame's feet to it.
        /// </summary>
        public Vector2 position{ get; private set; }

        /// <summary>
        /// Horizontal speed caps in pixels per second. moveSpeed is multiplied by elapsed seconds
        /// when the position is advanced.
        /// </summary>
        float maxMoveSpeed = 120;
        float maxRunSpeed = 185;
        /// <summary>
        /// Only Width and Height of these boxes matter; getCollideBox places a copy around a
        /// position. The crouch box is 16 pixels shorter than the standing box, and the swimming
        /// box is wide and flat.
        /// </summary>
        Rectangle collideBox;
        Rectangle collideBoxCringe;
        Rectangle collideBoxSwimming;
        public bool isRunning{ get; private set; }
        float moveSpeed;
        float moveVerticalSpeed;
        /// <summary>
        /// While true, horizontal speed decays toward zero. It is set when the touch that was
        /// moving the player is released and cleared once the speed settles within ±5.
        /// </summary>
        bool moveOut = true;
        int moveClickId;
        /// <summary>
        /// Vertical counterpart of moveOut, used only while swimming.
        /// </summary>
        bool verticalMoveOut = false;

        /// <summary>
        /// Seconds since the last arrow press, counted only while isCheckDoubleClick is on. A
        /// second press on the same arrow, recorded in lastClickLookTo, before doubleClickThreshold
        /// passes turns on running (left or right) or a stomp (down).
        /// </summary>
        float lastClickLeaveTime = 0;
        float doubleClickThreshold = 0.5f;
        string lastClickLookTo = "";
        bool isCheckDoubleClick = false;

        /// <summary>
        /// Unlike moveSpeed, fallSpeed and jumpSpeed are pixels per update. They are added to Y
        /// directly, and only their change is scaled by elapsed seconds.
        /// </summary>
        float maxFallSpeed = 11.5f;
        float maxSlowFallSpeed = 8.1f;
        public float fallSpeed = 0;
        float slowFallSpeedMultiplier = 9.25f;
        float fallSpeedMultiplier = 15.45f;

        /// <summary>
        /// isExtendJump stays true while the jump touch is held. It slows the decay of jumpSpeed
        /// and lowers the fall cap to maxSlowFallSpeed, so holding up gives a higher, floatier
        /// jump.
        /// </summary>
        public bool isInJump = false;
        public bool isExtendJump = false;
        public float jumpSpeed = 0;
        float startJumpSpeed = 5.25f;
        float jumpSpeedMinifier = 17.75f;
        float slowJumpSpeedMinifier = 8.3f;
        int jumpClickId;

        /// <summary>
        /// groundGrip scales acceleration and braking, and groundSpeed scales the walk and run
        /// caps. checkBlockColliding recomputes both each frame from the tiles stood on.
        /// </summary>
        public float groundGrip = 0.2f;
        public float groundSpeed = 1f;
        public bool isOnGround = false;

        /// <summary>
        /// Origins are in source-frame pixels: (12,48) is the bottom centre of a 24x48 frame and
        /// (20,27) of a 40x27 swimming frame.
        /// </summary>
        Vector2 origin;
        Vector2 swimmingOrigin;
        float scale;
        /// <summary>
        /// isEnterFluid and isLeaveFluid are true for exactly one Update after the fluid state
        /// changes.
        /// </summary>
        public bool isInFluid = false;
        bool isEnterFluid = false;
        bool isLeaveFluid = false;
        float maxSwimmSpeed = 80f;
        float maxSwimmFallSpeed = 1.2f;
        float swimmFallSpeedMultiplier = 0.9f;

        /// <summary>
        /// Per-frame contact flags. Update resets them before collision; checkBlockColliding and
        /// the input code set them again.
        /// </summary>
        public bool canJump = true;
        public bool isCringe = false;
        public bool isCringeForced = false;
        public bool isCollideBottom = false;

        /// <summary>
        /// Stomp state. It is set by a double-tap on the down arrow in the air and cleared by the
        /// first Update that starts on the ground.
        /// </summary>
        public bool isStamp { get; private set; }

        /// <summary>
        /// While submerged, one air unit is lost every 6 s; out of fluid, one is regained every 3
        /// s. airTimer serves both and is reset on every entry to or exit from fluid.
        /// </summary>
        float timeToLostAir = 6.0f;
        float timeToGetAir = 3.0f;
        float airTimer = 0;

        bool isMove = false;
        Rectangle playerSpriteRectangle;
        Rectangle playerSwimmingSpriteRectangle;
        /// <summary>
        /// Walk or swim frame, always 1 to 4. It advances every moveAnimationTriggerTimer seconds
        /// while isMove is set.
        /// </summary>
        int moveAnimationIndex;
        float moveAnimationTriggerTimer = 0.25f;
        float moveAnimationCountTime = 0;
        /// <summary>
        /// Seconds since the last breathing bubble, and the randomised delay before the next one.
        /// </summary>
        float fluidBubbleSpawnTime = 0;
        float fluidBubbleTimeToNext = 0.3f;

        public string debugText = "";

        public int life{ get; private set; }

        public int maxLife{ get; private set; }

        public int air{ get; private set; }

        public int maxAir{ get; private set; }

        /// <summary>
        /// HUD arrow positions in unscaled units; they are multiplied by scale both for drawing and
        /// for touch hit tests.
        /// </summary>
        Vector2 arrowLeftPos;
        Vector2 arrowRightPos;
        Vector2 arrowUpPos;
        Vector2 arrowDownPos;
        Vector2 arrowUpDownPos;
        Rectangle arrowRect;
        Rectangle drawHeartRectangle;
        Rectangle drawAirBubbleRectangle;

        /// <summary>
        /// Either "right" or "left". Draw has a branch only for these two values.
        /// </summary>
        string playerDirection;

        /// <summary>
        /// Cycles from 0 to 1 s while air is 0. DrawUI shows the red and black warning bar during
        /// the second half of each cycle.
        /// </summary>
        float airBubbleBarBlinkTimer = 0;

        public bool isDeath{ get; private set; }

        public bool isInGoal { get; private set; }

        public bool isInvulnerable{ get; private set; }

        public float invulnerableTime{ get; private set; }

        /// <summary>
        /// InvulnerableAnimationindex toggles between 0 and 1 every 0.15 s while invulnerable. 1 is
        /// the faded phase of the flicker.
        /// </summary>
        int InvulnerableAnimationindex;
        float InvulnerableAnimationTriggerTimer = 0.15f;
        float InvulnerableAnimationCountTime = 0;

        /// <summary>
        /// Grid position of the last block landed on. It is the respawn point after falling out of
        /// the world and is (0,0) until the first landing.
        /// </summary>
        public Vector2 lastSaveBlockVector{ get; private set; }
        /// <summary>
        /// teleportPlayer only records the target. Update applies it after all collision, so the
        /// collision pass cannot move it.
        /// </summary>
        bool isTeleportPlayer = false;
        Vector2 teleportToPos = new Vector2(0, 0);

        /// <summary>
        /// MyTextures must be loaded and Game1's screen size and scale set before construction,
        /// because the arrow layout reads MyTextures.arrowLeft.Bounds and the HUD rectangles are
        /// computed here.
        /// </summary>
        public Player()
        {
            // Stored first, since the HUD rectangles below are in screen pixels and use it.
            scale = Game1.screenScale;
            position = new Vector2(64, 0);
            collideBox = new Rectangle(0, 0, 18, 48);
            collideBoxCringe = new Rectangle(0, 0, 18, 32);
            collideBoxSwimming = new Rectangle(0, 0, 36, 27);
            origin = new Vector2(12, 48);
            swimmingOrigin = new Vector2(20, 27);

            arrowRect = MyTextures.arrowLeft.Bounds;
            // All arrows sit 96 unscaled units above the screen bottom: left and right at the left
            // edge, down and up toward the right edge.
            arrowLeftPos = new Vector2(0, Game1.screenHeight/scale-96);
            arrowRightPos = new Vector2(104, Game1.screenHeight/scale-96);
            arrowUpPos = new Vector2(Game1.screenWidth/scale - 112, Game1.screenHeight/scale-96);
            arrowDownPos = new Vector2((Game1.screenWidth/scale) - 236, Game1.screenHeight/scale-96);
            // Origin of a 28-unit-wide strip that ends where the up arrow begins. Touches inside
            // it count as both up and down in Update.
            arrowUpDownPos = new Vector2(Game1.screenWidth/scale - 140, Game1.screenHeight/scale-96);

            playerSpriteRectangle = new Rectangle(0, 0, 24, 48);
            playerSwimmingSpriteRectangle = new Rectangle(0, 0, 40, 27);
            playerDirection = "right";
            moveAnimationIndex = 1;

            // Screen-pixel rectangle of the rightmost heart. DrawUI draws further hearts stepping
            // left from it.
            drawHeartRectangle = new Rectangle((int)((Game1.screenWidth)-(64*scale)), (int)(8*scale), (int)(32*scale), (int)(32*scale));
            drawAirBubbleRectangle = new Rectangle((int)(8*scale), (int)(72*scale), (int)(24*scale), (int)(24*scale));    // 72 is heartPositionY+64

            isInvulnerable = false;
            invulnerableTime = 0;

            life = 0;
            // Life and its cap come from the saved player data, so hearts carry over from outside
            // this object.
            maxLife = Game1.gameData.playerData.maxNumberOfHearts;
            life = Game1.gameData.playerData.numberOfHearts;
            maxAir = 5;
            air = maxAir;

            isDeath = false;
            isInGoal = false;

            isRunning = false;
        }

        public void setPosition(Vector2 pos)
        {
            position = pos;
        }

        /// <summary>
        /// Takes effect at the end of the next Update, overriding that frame's movement and
        /// collision result.
        /// </summary>
        public void teleportPlayer(Vector2 pos)
        {
            isTeleportPlayer = true;
            teleportToPos = pos;
        }
        /// <summary>
        /// Converts a tile coordinate to the centre of that tile. For example, (2,5) gives
        /// (80,176); gravity then drops the player onto the ground below.
        /// </summary>
        public void setStartPosition(Vector2 pos)
        {
            position = new Vector2((pos.X*32)+16, (pos.Y*32)+16);
        }

        /// <summary>
        /// Makes Draw and DrawOverAhead show the finish pose instead of the animated sprite.
        /// </summary>
        public void TriggerGoal()
        {
            isInGoal = true;
        }

        /// <summary>
        /// Chooses a box by priority, swimming over crouching over standing, and centres it
        /// horizontally on pos with its bottom edge at pos. A standing player at (100,200) gives
        /// X=91, Y=152, 18x48, since 18/2 is 9.
        /// </summary>
        public Rectangle getCollideBox(Vector2 pos)
        {
            Rectangle tempCollideBox = collideBox;
            if(isCringe){
                tempCollideBox = collideBoxCringe;
            }
            if (isInFluid) {
                tempCollideBox = collideBoxSwimming;
            }
            tempCollideBox.X = (int)(pos.X - tempCollideBox.Width / 2);
            tempCollideBox.Y = (int)(pos.Y - tempCollideBox.Height);
            return tempCollideBox;
        }

        /// <summary>
        /// Chooses one of three hurt sounds from a roll of Helper.getRandom(0, 3), split at 1 and
        /// 2.
        /// </summary>
        public void playHitSound() {
            float roll = (float)Helper.getRandom(0, 3);
            if (roll < 1) {
                AudioHandler.playSoundEffect("female-voice-au");
            }
            else if (roll < 2) {
                AudioHandler.playSoundEffect("female-voice-au2");
            }
            else {
                AudioHandler.playSoundEffect("female-voice-ah");
            }
        }

        /// <summary>
        /// Processes one frame in this order: double-tap timer, touch input, speed decay,
        /// horizontal and swim movement, stomp, jump or gravity, invulnerability timer, chunk
        /// selection, fluid detection, block collision, enemies, items and event blocks, animation,
        /// air, fall-out respawn, bubbles, then committing the position and any pending teleport.
        /// Most steps read flags that earlier steps, or the previous frame, just wrote.
        /// </summary>
        public void Update(GameTime gameTime, TouchCollection tc, Level level)
        {
            // Once more than 0.5 s has passed, double-tap detection stops until the next arrow
            // press restarts it.
            if (isCheckDoubleClick) {
                lastClickLeaveTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            if (lastClickLeaveTime > doubleClickThreshold) {
                isCheckDoubleClick = false;
            }
            
            // Crouch must be held every frame, so it is cleared here and set again by the down
            // arrow. The previous crouch state goes to checkBlockColliding so a player who was
            // crouching is still pushed out of a low ceiling correctly.
            bool lastCringe = isCringe;
            bool lastCringeForcing = isCringeForced;
            isCringe = false;
            foreach (TouchLocation tl in tc)
            {
                // The hitbox takes the arrow texture's size in screen pixels and is moved onto
                // each arrow in turn.
                Rectangle arrowHitbox = new Rectangle(0, 0, (int)(arrowRect.Width * scale), (int)(arrowRect.Height * scale));

                // Only fresh presses count toward double-taps, so holding or sliding a finger
                // never starts a run.
                if(tl.State == TouchLocationState.Pressed)
                {
                    arrowHitbox.X = (int)(arrowLeftPos.X*scale);
                    arrowHitbox.Y = (int)(arrowLeftPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position)){
                        if (isCheckDoubleClick && lastClickLookTo == "left" && lastClickLeaveTime < doubleClickThreshold) {
                            isRunning = true;
                        }
                        lastClickLookTo = "left";
                        isCheckDoubleClick = true;
                        lastClickLeaveTime = 0;
                    }
                    
                    arrowHitbox.X = (int)(arrowRightPos.X*scale);
                    arrowHitbox.Y = (int)(arrowRightPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position)){
                        if (isCheckDoubleClick && lastClickLookTo == "right" && lastClickLeaveTime < doubleClickThreshold) {
                            isRunning = true;
                        }
                        lastClickLookTo = "right";
                        isCheckDoubleClick = true;
                        lastClickLeaveTime = 0;
                    }
                }

                // Pressed and Moved both count as holding, so acceleration continues as long as a
                // finger stays on the arrow.
                if(tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                {
                    arrowHitbox.X = (int)(arrowLeftPos.X*scale);
                    arrowHitbox.Y = (int)(arrowLeftPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position)){
                        moveClickId = tl.Id;
                        moveOut = false;
                        // Cap for this frame: walking 120·groundSpeed, running 185·groundSpeed,
                        // and swimming 80, where ground speed does not apply.
                        float curMaxMoveSpeed = maxMoveSpeed * groundSpeed;
                        if (isRunning) {
                            curMaxMoveSpeed = maxRunSpeed * groundSpeed;
                        }
                        if (isInFluid) {
                            curMaxMoveSpeed = maxSwimmSpeed;
                        }
                        // Clamping rightward speed above 120 means that reversing out of a run
                        // starts from walk speed.
                        if(moveSpeed > 120){
                            moveSpeed = 120;
                        }
                        float speedMult = 1;
                        // Acceleration is doubled while moving left slower than 60 px/s, for a
                        // quick start.
                        if(moveSpeed > -60 && moveSpeed < 0){
                            speedMult = 2;
                        }
                        // Accelerates at 300·groundGrip px/s², doubled at low speed. With grip 0.5
                        // and 1/60 s this is 2.5 px/s per frame, or 5 when doubled. Above the cap,
                        // for example after running stops, it brakes at 180·groundGrip px/s²
                        // instead.
                        if(moveSpeed > -curMaxMoveSpeed){
                            moveSpeed -= (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 2.5) * groundGrip * speedMult;
                        }else{
                            moveSpeed += (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 1.5) * groundGrip;
                        }

                        playerDirection = "left";
                        isMove = true;
                    }

                    arrowHitbox.X = (int)(arrowRightPos.X*scale);
                    arrowHitbox.Y = (int)(arrowRightPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position)){
                        moveClickId = tl.Id;
                        moveOut = false;
                        float curMaxMoveSpeed = maxMoveSpeed * groundSpeed;
                        if (isRunning) {
                            curMaxMoveSpeed = maxRunSpeed * groundSpeed;
                        }
                        if (isInFluid) {
                            curMaxMoveSpeed = maxSwimmSpeed;
                        }
                        // Mirror of the left-arrow branch; see the comments there.
                        if (moveSpeed < -120) {
                            moveSpeed = -120;
                        }
                        float speedMult = 1;
                        if (moveSpeed < 60 && moveSpeed > 0) {
                            speedMult = 2;
                        }
                        if (moveSpeed < curMaxMoveSpeed) {
                            moveSpeed += (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 2.5) * groundGrip * speedMult;
                        } else {
                            moveSpeed -= (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 1.5) * groundGrip;
                        }

                        playerDirection = "right";
                        isMove = true;
                    }

                    // The combined up/down strip. A touch in it runs both the up and the down
                    // handling below in the same frame.
                    Rectangle upDownArrowHitbox = new Rectangle((int)(arrowUpDownPos.X * scale), (int)(arrowUpDownPos.Y * scale), (int)(28 * scale), (int)(arrowRect.Height * scale));

                    arrowHitbox.X = (int)(arrowUpPos.X*scale);
                    arrowHitbox.Y = (int)(arrowUpPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position) || upDownArrowHitbox.Contains(tl.Position)){
                        // A new jump needs the player grounded, not already falling or jumping,
                        // not forced to crouch, allowed by canJump, and out of fluid. The frame
                        // after leaving fluid is the exception: then a jump starts at three
                        // quarters of the normal speed, 3.9375.
                        if((fallSpeed < 0.01 && !isInJump && isOnGround && !isCringeForced && canJump && !isInFluid) || isLeaveFluid){
                            jumpClickId = tl.Id;
                            isInJump = true;
                            isOnGround = false;
                            isExtendJump = true;
                            jumpSpeed = startJumpSpeed;
                            if (isLeaveFluid) {
                                jumpSpeed = (startJumpSpeed*3)/4;
                            }
                            // A non-zero fallSpeed keeps this condition false during the jump. It
                            // returns to 0 only when the top-collision pass lands the player.
                            fallSpeed = 0.2f;
                            AudioHandler.playSoundEffect("jump");
                        } else {
                            // Holding up while submerged cancels sinking and accelerates upward at
                            // 240 px/s², stopping once faster than 80 px/s.
                            if (isInFluid) {
                                fallSpeed = 0;
                                verticalMoveOut = false;
                                if (moveVerticalSpeed > -maxSwimmSpeed) {
                                    moveVerticalSpeed -= (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 2);
                                }
                                isMove = true;
                            } else {
                                // In the air this touch becomes the jump touch, so holding up
                                // keeps the slow decay and lower fall cap even if the jump started
                                // with another finger.
                                jumpClickId = tl.Id;
                                isExtendJump = true;
                            }
                        }
                    }

                    arrowHitbox.X = (int)(arrowDownPos.X*scale);
                    arrowHitbox.Y = (int)(arrowDownPos.Y*scale);
                    if(arrowHitbox.Contains(tl.Position) || upDownArrowHitbox.Contains(tl.Position)){
                        if (isInFluid) {
                            // Sinking faster than 0.3 px per frame is turned into swim speed,
                            // fallSpeed·40 px/s capped at 80. For example, 1.0 becomes 40 px/s, so
                            // diving in keeps its momentum.
                            if(fallSpeed > 0.3f) {
                                moveVerticalSpeed = fallSpeed*40;
                                if (moveVerticalSpeed > maxSwimmSpeed) {
                                    moveVerticalSpeed = maxSwimmSpeed;
                                }
                            }
                            fallSpeed = 0;
                            verticalMoveOut = false;
                            if (moveVerticalSpeed < maxSwimmSpeed) {
                                moveVerticalSpeed += (float)(gameTime.ElapsedGameTime.TotalSeconds * maxSwimmSpeed * 2);
                            }
                            isMove = true;
                        } else {
                            // Out of fluid, down means crouch. A stomp needs two presses on the
                            // down arrow itself, not the shared strip, while airborne and within
                            // 0.5 s.
                            isCringe = true;
                            if(arrowHitbox.Contains(tl.Position) && tl.State == TouchLocationState.Pressed){
                                if (isCheckDoubleClick && lastClickLookTo == "down" && !isOnGround && lastClickLeaveTime < doubleClickThreshold) {
                                    isStamp = true;
                                }
                                lastClickLookTo = "down";
                                isCheckDoubleClick = true;
                                lastClickLeaveTime = 0;
                            }
                        }
                    }
                }else if(tl.State == TouchLocationState.Released){
                    if(tl.Id == jumpClickId){
                        isExtendJump = false;
                    }
                    if(tl.Id == moveClickId) {
                        moveOut = true;
                        isRunning = false;
                    }
                    verticalMoveOut = true;
                }
                
            }

            // During a stomp, horizontal speed is limited to ±20 px/s so the player drops almost
            // straight down.
            if (isStamp) {
                if(moveSpeed > 20){
                    moveSpeed = 20;
                }
                if(moveSpeed < -20){
                    moveSpeed = -20;
                }
            }

            // Brakes at 240·groundGrip px/s², which is 120 px/s² in the air where grip is 0.5. At
            // ±5 px/s the speed snaps to zero and the walk animation stops.
            if (moveOut) {
                if(moveSpeed > 0){
                    moveSpeed -= (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 2) * groundGrip;
                }else if(moveSpeed < 0){
                    moveSpeed += (float)(gameTime.ElapsedGameTime.TotalSeconds * maxMoveSpeed * 2) * groundGrip;
                }
                if(moveSpeed <= 5 && moveSpeed >= -5){
                    moveSpeed = 0;
                    isMove = false;
                    moveOut = false;
                }
            }

            // Vertical swim speed eases back to zero at 160 px/s² after release. Outside fluid it
            // is zeroed at once.
            if (isInFluid) {
                if (verticalMoveOut) {
                    if (moveVerticalSpeed < -5) {
                        moveVerticalSpeed += (float)(gameTime.ElapsedGameTime.TotalSeconds * maxSwimmSpeed * 2);
                    } else if (moveVerticalSpeed > 5) {
                        moveVerticalSpeed -= (float)(gameTime.ElapsedGameTime.TotalSeconds * maxSwimmSpeed * 2);
                    } else {
                        verticalMoveOut = false;
                        isMove = false;
                        moveVerticalSpeed = 0;
                    }
                }
            } else {
                verticalMoveOut = false;
                moveVerticalSpeed = 0;
            }

            // Horizontal movement and vertical swim movement are per second. The jump and fall
            // below are added per frame.
            Vector2 oldPosition = position;
            Vector2 newPosition = position;
            newPosition.X += (float)(gameTime.ElapsedGameTime.TotalSeconds * (moveSpeed));
            if (isInFluid) {
                newPosition.Y += (float)(gameTime.ElapsedGameTime.TotalSeconds * (moveVerticalSpeed));
            }

            // On the frame after entering fluid, the fall is capped at 1 px per frame so a high
            // drop does not plunge deep underwater.
            if (isEnterFluid) {
                fallSpeed = fallSpeed>1?1:fallSpeed;
            }

            // Left at 1, so gravity and jump decay are unchanged where it multiplies them.
            float airModifierForGravity = 1;
            if (isStamp) {
                // isOnGround still holds the previous frame's result here, because it is cleared
                // only after this block. An airborne stomp cancels the jump, forces crouch and
                // falls at least 6.9 px per frame (0.6·11.5).
                if (!isOnGround) {
                    jumpSpeed = 0;
                    isInJump = false;
                    isExtendJump = false;
                    isCringeForced = true;
                    isCringe = true;
                    if(fallSpeed < maxFallSpeed*0.6f){
                        fallSpeed = maxFallSpeed*0.6f;
                    }
                } else {
                    isStamp = false;
                }
            }

            if (isInJump)
            {
                // Rise jumpSpeed pixels this frame, then decay by 8.3 px/frame per second while
                // held or 17.75 when released. When speed reaches zero the player switches to
                // falling.
                if (jumpSpeed > 0.0001)
                {
                    newPosition.Y -= jumpSpeed;
                    if (isExtendJump)
                    {
                        jumpSpeed -= (float)(slowJumpSpeedMinifier * gameTime.ElapsedGameTime.TotalSeconds)*airModifierForGravity;
                    }
                    else
                    {
                        jumpSpeed -= (float)(jumpSpeedMinifier * gameTime.ElapsedGameTime.TotalSeconds)*airModifierForGravity;
                    }
                }
                else
                {
                    isInJump = false;
                    isExtendJump = false;
                }

            }
            else
            {
                if (!isInFluid) {
                    // With up held, the fall tends toward 8.1. If it is already faster, for
                    // example after letting go and pressing again, it eases down instead of
                    // dropping at once.
                    if (isExtendJump) {
                        if (fallSpeed < maxSlowFallSpeed) {
                            fallSpeed += (float)(slowFallSpeedMultiplier * gameTime.ElapsedGameTime.TotalSeconds)*airModifierForGravity;
                        } else {
                            fallSpeed -= (float)(slowFallSpeedMultiplier * gameTime.ElapsedGameTime.TotalSeconds);
                        }
                    } else {
                        if (fallSpeed < maxFallSpeed) {
                            fallSpeed += (float)(fallSpeedMultiplier * gameTime.ElapsedGameTime.TotalSeconds)*airModifierForGravity;
                        }
                    }
                } else {
                    // In fluid, gravity tends toward a slow 1.2 px per frame sink, but it is
                    // paused while a vertical swim is decaying.
                    if (!verticalMoveOut) {
                        if (fallSpeed < maxSwimmFallSpeed) {
                            fallSpeed += (float)(swimmFallSpeedMultiplier * gameTime.ElapsedGameTime.TotalSeconds);
                        } else {
                            fallSpeed -= (float)((swimmFallSpeedMultiplier * 5f) * gameTime.ElapsedGameTime.TotalSeconds);
                        }
                    }
                }
                // Grounded players do not fall. isOnGround is re-derived below each frame, so
                // walking off an edge starts the fall on the next Update.
                if(!isOnGround)
                    newPosition.Y += fallSpeed;
            }

            // Cleared before collision. Only a top-surface contact in checkBlockColliding sets it
            // again.
            isOnGround = false;

            // Counts invulnerability down and toggles the flicker phase every 0.15 s. When time
            // runs out, the phase resets to fully visible.
            if(isInvulnerable){
                if (invulnerableTime > 0) {
                    invulnerableTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    InvulnerableAnimationCountTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if(InvulnerableAnimationCountTime > InvulnerableAnimationTriggerTimer){
                        InvulnerableAnimationindex = (InvulnerableAnimationindex == 0) ? 1 : 0;
                        InvulnerableAnimationCountTime = 0;
                    }
                }else{
                    isInvulnerable = false;
                    InvulnerableAnimationindex = 0;
                }
            }

            // Reset before collision so these flags reflect only this frame's contacts.
            isCringeForced = false;
            isCollideBottom = false;
            canJump = true;

            bool wasChunkBefore = false;
            List<Chunk> checkChunks = new List<Chunk>();

            // Chunk index under the old position, stepped back by up to two chunks. With
            // chunkWidth 16, 512 px per chunk, X=1300 gives 2, then 0.
            int firstChunkToCheck = (int)(position.X / (32 * level.chunkWidth));
            if (firstChunkToCheck > 0) {
                firstChunkToCheck--;
            }
            if (firstChunkToCheck > 0) {
                firstChunkToCheck--;
            }
            int chunkIndex = 0;
            // Collects the run of chunks whose area meets the new collision box. It stops at the
            // first miss after a hit, so it relies on intersecting chunks being next to each other
            // in level.chunks.
            foreach (Chunk chunk in level.chunks)
            {
                bool isThisAChunkValid = false;
                if(chunkIndex >= firstChunkToCheck){

                    if ( chunk.Intersects(getCollideBox(newPosition)))
                    {
                        checkChunks.Add(chunk);
                        isThisAChunkValid = true;
                    }

                }
                if (wasChunkBefore && !isThisAChunkValid) {
                    break;
                }
                wasChunkBefore = isThisAChunkValid;
                chunkIndex ++;
            }

            //Chunks:
            bool wasInFluid = isInFluid;
            // The player swims when the box meets a fluid block that is not a surface tile. For a
            // surface tile, the old position's mid-height (Y minus 24) must also lie below the
            // block's top edge, so surface tiles count only once the player is about half
            // submerged.
            isInFluid = false;
            foreach (Chunk chunk in checkChunks)
            {
                Rectangle cb = getCollideBox(newPosition);
                foreach (Block block in chunk.fluidBlocks) {
                    Rectangle fluidRect = block.hitBox;
                    if (fluidRect.Intersects(cb)) {
                        bool isSurface = level.tileMap.getTile(block.tileId).isFluidSurface;
                        if ((position.Y - collideBox.Height / 2 > block.hitBox.Y) || !isSurface) {
                            isInFluid = true;
                            break;
                        }
                    }
                }
                if (isInFluid) {
                    break;
                }
            }

            // Edge flags for this frame's change of fluid state. They drive the jump out of fluid,
            // the fall clamp on entry and the air timer reset.
            isEnterFluid = false;
            isLeaveFluid = false;
            if (!wasInFluid && isInFluid) {
                isEnterFluid = true;
            }
            if (wasInFluid && !isInFluid) {
                isLeaveFluid = true;
            }

            List<Block> collisionBlocks = new List<Block>();
            //Blocks:
            foreach (Chunk chunk in checkChunks)
            {
                // While crouching, the box reaches 2 px higher so a ceiling just above the
                // crouched head is still found and keeps the crouch forced.
                Rectangle cb = getCollideBox(newPosition);
                if(isCringe){
                    cb.Height += 2;
                    cb.Y -= 2;
                }
                foreach (Block block in chunk.blocks)
                {
                    Rectangle blockRect = block.hitBox;
                    if (blockRect.Intersects(cb))
                    {
                        collisionBlocks.Add(block);
                    }
                }
                // Behind and ahead blocks are collision candidates too. Their tile flags decide
                // which faces, if any, are solid or do damage.
                foreach (Block block in chunk.behindBlocks)
                {
                    Rectangle blockRect = block.hitBox;
                    if (blockRect.Intersects(cb))
                    {
                        collisionBlocks.Add(block);
                    }
                }
                foreach (Block block in chunk.aheadBlocks)
                {
                    Rectangle blockRect = block.hitBox;
                    if (blockRect.Intersects(cb))
                    {
                        collisionBlocks.Add(block);
                    }
                }
            }

            // Resolves the move against solid faces and damage, and updates grip, ground speed and
            // the ground and ceiling flags.
            newPosition = checkBlockColliding(collisionBlocks, oldPosition, newPosition, level, lastCringe, lastCringeForcing);

            //EventBlocks:
            List<EventBlock> eventBlocks = new List<EventBlock>();
            foreach (Chunk chunk in checkChunks)
            {
                // Enemies and items are tested against the position that block collision already
                // corrected.
                checkEnemyColliding(chunk, newPosition, oldPosition, level);

                checkItemColliding(chunk, newPosition, level);

                foreach (EventBlock eventBlock in chunk.eventBlocks)
                {
                    if (eventBlock.Intersects(getCollideBox(newPosition)))
                    {
                        eventBlocks.Add(eventBlock);
                    }
                }
            }

            // Level-wide event blocks are tested as well as those in nearby chunks; both sets go
            // into one list.
            foreach (EventBlock eventBlock in level.eventBlocks)
            {
                if (eventBlock.Intersects(getCollideBox(newPosition)))
                {
                    eventBlocks.Add(eventBlock);
                }
            }
            checkEventBlockColliding(eventBlocks, newPosition, level);

            // Each 0.25 s the frame advances through 1 to 4. Steps sound on frames 2 and 4 only
            // when grounded, dry and not falling, and a swim stroke sounds on frame 2.
            if (isMove) {
                moveAnimationCountTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if(moveAnimationCountTime >= moveAnimationTriggerTimer){
                    moveAnimationCountTime = 0;
                    moveAnimationIndex ++;
                    if(moveAnimationIndex > 4){
                        moveAnimationIndex = 1;
                    }
                    if (moveAnimationIndex == 2 || moveAnimationIndex == 4) {
                        if (!isInJump && isOnGround && !isInFluid && fallSpeed < 0.05f) {
                            AudioHandler.playSoundEffect("step");
                        }
                    }
                    if (moveAnimationIndex == 2 && isInFluid) {
                        AudioHandler.playSoundEffect("water-swim-move");
                    }
                }
            }else{
                moveAnimationCountTime = 0;
                moveAnimationIndex = 1;
            }


            // Entering or leaving fluid restarts the air timer, so a short dip never costs a whole
            // air unit.
            if (isEnterFluid || isLeaveFluid) {
                airTimer = 0;
            }

            if (isInFluid) {
                airTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Every 6 s submerged costs one air unit. At zero air, each further 6 s costs a
                // life, refills air to 3 and grants 2 s of invulnerability. With no life left, the
                // player dies.
                if (airTimer > timeToLostAir) {
                    airTimer = 0;
                    if (air > 0) {
                        air --;
                        AudioHandler.playSoundEffect("player-bouble-plop");
                    } else {
                        if (life > 0) {
                            isInvulnerable = true;
                            invulnerableTime = 2.0f;
                            life --;
                            air = 3;
                            playHitSound();
                        } else {
                            isDeath = true;
                        }
                        
                    }
                }
                // The blink timer runs only while submerged with no air left, so the warning
                // appears only then.
                if (air == 0) {
                    airBubbleBarBlinkTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (airBubbleBarBlinkTimer > 1f) {
                        airBubbleBarBlinkTimer = 0;
                    }
                } else {
                    airBubbleBarBlinkTimer = 0;
                }
                
            } else {
                // Out of fluid, air refills by one unit every 3 s up to maxAir, and the warning
                // blink stops.
                if (air < maxAir) {
                    airBubbleBarBlinkTimer = 0;
                    airTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (airTimer > timeToGetAir) {
                        air ++;
                        airTimer = 0;
                    }
                }
            }
            
            // Falling below the world costs a life and respawns the player on the last block
            // landed on. The test uses the position from before this frame's movement.
            if (position.Y > level.worldHeight * 32) {
                if (life > 0) {
                    life --;
                    playHitSound();
                    isInvulnerable = true;
                    invulnerableTime = 2.5f;
                    moveOut = false;
                    moveSpeed = 0;
                    isMove = false;
                    // Tile to pixels, then centred on the tile and lifted 4 px. Block (10,7) gives
                    // (336,220), so the player drops onto the block's top at Y=224.
                    newPosition = lastSaveBlockVector*32;
                    newPosition.X += 16;
                    newPosition.Y -= 4;
                } else {
                    isDeath = true;
                }
            }

            // While submerged, emits a breathing bubble at an interval redrawn each time with
            // Helper.getDoubleRandom(0.35, 1.0).
            if (isInFluid) {
                fluidBubbleSpawnTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (fluidBubbleSpawnTime >= fluidBubbleTimeToNext) {
                    fluidBubbleSpawnTime = 0;
                    fluidBubbleTimeToNext = (float) Helper.getDoubleRandom(0.35, 1.0);
                    Vector2 bubblePos = newPosition;
                    // The bubble starts about 70% of the standing height above the feet, 33.6 px,
                    // jittered by up to half the box width (9 px) each way, and drifts upward.
                    bubblePos.Y -= collideBox.Height*0.7f;
                    float randBuffer = collideBox.Width / 2;
                    bubblePos.X += (float) Helper.getDoubleRandom(-randBuffer, randBuffer);
                    bubblePos.Y += (float) Helper.getDoubleRandom(-randBuffer, randBuffer);
                    level.addBubble(new Sprite(MyTextures.bubble01, bubblePos, (float)Helper.getDoubleRandom(3, 10), (float)Helper.getDoubleRandom(0.15, 0.4), false,
                        new Vector2(0, -((float)Helper.getDoubleRandom(6, 12)))));
                }
            }

            // The collision-resolved position is committed only here, after every helper has used
            // newPosition.
            setPosition(newPosition);

            // A pending teleport replaces the committed position and is then consumed.
            if (isTeleportPlayer) {
                position = teleportToPos;
                isTeleportPlayer = false;
            }
            
        }

        /// <summary>
        /// Draws the player at its world position minus the camera. The destination rectangle is in
        /// screen pixels, and the origin aligns the frame's bottom centre with that point. Priority
        /// is the goal pose, then crouch, then swimming, then walking.
        /// </summary>
        public void Draw(SpriteBatch sb, Vector2 cameraOffset)
        {
            Vector2 drawPosition = position-cameraOffset;

            Rectangle drawRect;
            Rectangle tempSpriteRect;

            // Swimming frames are 40x27 and alternate between source X 40 (frames 1 and 3) and 0
            // (frames 2 and 4).
            if (isInFluid) {
                drawRect = new Rectangle((int)(drawPosition.X * scale), (int)(drawPosition.Y * scale), (int)(40 * scale), (int)(27 * scale));
                tempSpriteRect = playerSwimmingSpriteRectangle;

                if(moveAnimationIndex == 1 || moveAnimationIndex == 3){
                    tempSpriteRect.X = 40;
                }else{
                    tempSpriteRect.X = 0;
                }
            } else {
                // Walking frames are 24x48: frames 1 and 3 use X 24, frame 2 uses X 0 and frame 4
                // uses X 48. The crouch textures share this frame layout.
                drawRect = new Rectangle((int)(drawPosition.X * scale), (int)(drawPosition.Y * scale), (int)(24 * scale), (int)(48 * scale));
                tempSpriteRect = playerSpriteRectangle;

                if(moveAnimationIndex == 1 || moveAnimationIndex == 3){
                    tempSpriteRect.X = 24;
                }else{
                    if(moveAnimationIndex == 2){
                        tempSpriteRect.X = 0;
                    }else{
                        tempSpriteRect.X = 48;
                    }
                }
            }
            
            

            // The faded phase of the invulnerability flicker draws at 30% opacity.
            float alpha = 1;
            if(InvulnerableAnimationindex == 1){
                alpha = 0.3f;
            }

            // A dead player is tinted red, and the tint is multiplied with the flicker alpha.
            Color color = Color.White;
            if(isDeath){
                color = Color.Red;
            }

            // The finish pose uses its whole texture with the standing origin, while still
            // squeezed into the destination rectangle chosen above.
            if (!isInGoal) {
                if (isCringe) {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRightCringe, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeftCringe, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }
                } else if (isInFluid) {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRightSwimming, drawRect, tempSpriteRect, color*alpha, 0, swimmingOrigin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeftSwimming, drawRect, tempSpriteRect, color*alpha, 0, swimmingOrigin, SpriteEffects.None, 0);
                    }
                } else {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRight, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeft, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }
                }
            } else {
                sb.Draw(MyTextures.FemalePlayerFinishPose, drawRect, MyTextures.FemalePlayerFinishPose.Bounds, color*alpha, 0, origin, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Repeats Draw's frame and texture choice at alpha 0.1, or 0.05 in the faded flicker
        /// phase, to give a faint copy of the player.
        /// </summary>
        public void DrawOverAhead(SpriteBatch sb, Vector2 cameraOffset)
        {
            Vector2 drawPosition = position-cameraOffset;

            Rectangle drawRect;
            Rectangle tempSpriteRect;

            if (isInFluid) {
                drawRect = new Rectangle((int)(drawPosition.X * scale), (int)(drawPosition.Y * scale), (int)(40 * scale), (int)(27 * scale));
                tempSpriteRect = playerSwimmingSpriteRectangle;

                if(moveAnimationIndex == 1 || moveAnimationIndex == 3){
                    tempSpriteRect.X = 40;
                }else{
                    tempSpriteRect.X = 0;
                }
            } else {
                drawRect = new Rectangle((int)(drawPosition.X * scale), (int)(drawPosition.Y * scale), (int)(24 * scale), (int)(48 * scale));
                tempSpriteRect = playerSpriteRectangle;

                if(moveAnimationIndex == 1 || moveAnimationIndex == 3){
                    tempSpriteRect.X = 24;
                }else{
                    if(moveAnimationIndex == 2){
                        tempSpriteRect.X = 0;
                    }else{
                        tempSpriteRect.X = 48;
                    }
                }
            }
            
            

            // The only difference from Draw is these much lower opacities.
            float alpha = 0.1f;
            if(InvulnerableAnimationindex == 1){
                alpha = 0.05f;
            }

            Color color = Color.White;
            if(isDeath){
                color = Color.Red;
            }

            if (!isInGoal) {
                if (isCringe) {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRightCringe, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeftCringe, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }
                } else if (isInFluid) {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRightSwimming, drawRect, tempSpriteRect, color*alpha, 0, swimmingOrigin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeftSwimming, drawRect, tempSpriteRect, color*alpha, 0, swimmingOrigin, SpriteEffects.None, 0);
                    }
                } else {
                    if(playerDirection == "right"){
                        sb.Draw(MyTextures.FemalePlayerRight, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }else if(playerDirection == "left"){
                        sb.Draw(MyTextures.FemalePlayerLeft, drawRect, tempSpriteRect, color*alpha, 0, origin, SpriteEffects.None, 0);
                    }
                }
            } else {
                sb.Draw(MyTextures.FemalePlayerFinishPose, drawRect, MyTextures.FemalePlayerFinishPose.Bounds, color*alpha, 0, origin, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Draws the HUD in screen pixels: hearts from the right edge leftward, an air bar when it
        /// matters, and the four touch arrows.
        /// </summary>
        public void DrawUI(SpriteBatch sb){
            Rectangle drawRect = drawHeartRectangle;

            // One slot per maxLife heart. Filled hearts use atlas cell (3,1) and empty ones cell
            // (3,3) on a 64-pixel grid.
            for (int i = 0; i < maxLife; i++) {
                if(i < life) {
                    sb.Draw(MyTextures.defaultItems, drawRect, new Rectangle((64 * 3), (64 * 1), 64, 64),
                        Color.White);
                } else {
                    sb.Draw(MyTextures.defaultItems, drawRect, new Rectangle((64 * 3), (64 * 3), 64, 64),
                        Color.White);
                }
                drawRect.X -= drawRect.Width;
            }

            // The air bar shows only while swimming or while air is still refilling.
            if (isInFluid || air < maxAir) {
                drawRect = drawAirBubbleRectangle;

                for (int i = 0; i < maxAir; i++) {
                    // Normally filled bubbles are RoyalBlue and spent ones AliceBlue. During the
                    // warning half of each blink cycle, red bubbles count down with the air timer
                    // instead.
                    if (airBubbleBarBlinkTimer < 0.5f) {
                        if(i < air) {
                            sb.Draw(MyTextures.bubble01, drawRect, MyTextures.bubble01.Bounds,
                                Color.RoyalBlue);
                        } else {
                            sb.Draw(MyTextures.bubble01, drawRect, MyTextures.bubble01.Bounds,
                                Color.AliceBlue);
                        }
                    } else {
                        // Red count is 5 minus the whole seconds on airTimer. At airTimer 2.4,
                        // three red and two black bubbles are drawn.
                        if(i < (5-(int)airTimer)) {
                            sb.Draw(MyTextures.bubble01, drawRect, MyTextures.bubble01.Bounds,
                                Color.Red);
                        } else {
                            sb.Draw(MyTextures.bubble01, drawRect, MyTextures.bubble01.Bounds,
                                Color.Black);
                        }
                    }
                    
                    drawRect.X += drawRect.Width;
                }
            }
            
            // Arrows are drawn at their unscaled positions times scale, matching the hit tests in
            // Update. The shared up/down strip has no image of its own.
            sb.Draw(MyTextures.arrowLeft, arrowLeftPos*scale, MyTextures.arrowLeft.Bounds, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
            sb.Draw(MyTextures.arrowRight, arrowRightPos*scale, MyTextures.arrowRight.Bounds, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
            sb.Draw(MyTextures.arrowUp, arrowUpPos*scale, MyTextures.arrowUp.Bounds, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
            sb.Draw(MyTextures.arrowDown, arrowDownPos*scale, MyTextures.arrowDown.Bounds, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Resolves a proposed move against the candidate blocks, one face at a time: ceilings,
        /// then floors, then walls, then damage. Only newPosition, speeds and contact flags change.
        /// Grip and ground speed are averaged over the floor tiles touched.
        /// </summary>
        public Vector2 checkBlockColliding(List<Block> collisionBlocks, Vector2 oldPosition, Vector2 newPosition, Level level, bool isLastCringe, bool isLastCringeForcing){
            int countGripBlocks = 0;
            float totalGrip = 0;
            float totalSpeed = 0;

            List<Block> colTopBlocks = new List<Block>();
            List<Block> colBottomBlocks = new List<Block>();
            List<Block> colLeftBlocks = new List<Block>();
            List<Block> colRightBlocks = new List<Block>();
            List<Block> colDealDmgBlocks = new List<Block>();

            //Aufteilen
            foreach(Block block in collisionBlocks){
                // A block can go into several lists at once, one for each solid face or damage
                // flag its tile has.
                if(level.tileMap.getTile(block.tileId).isCollideBottom){
                    colBottomBlocks.Add(block);
                }
                if(level.tileMap.getTile(block.tileId).isCollideTop){
                    colTopBlocks.Add(block);
                }
                if(level.tileMap.getTile(block.tileId).isCollideLeft){
                    colLeftBlocks.Add(block);
                }
                if(level.tileMap.getTile(block.tileId).isCollideRight){
                    colRightBlocks.Add(block);
                }
                if(level.tileMap.getTile(block.tileId).dealDmg){
                    colDealDmgBlocks.Add(block);
                }
            }

            // Uses the standing box here, not the crouch box, so a crouched player's standing head
            // room is tested.
            Rectangle collideBoxTemp = collideBox;
            if (isInFluid) {
                collideBoxTemp = collideBoxSwimming;
            }

            //bottom
            foreach (Block block in colBottomBlocks)
            {
                // If the standing head at the old position lies inside a ceiling block's vertical
                // span and overlaps it horizontally, standing up is blocked. The flag then forces
                // crouch in the floor pass and canJump=false prevents jumping.
                if (oldPosition.Y-collideBoxTemp.Height >= block.hitBox.Y && oldPosition.Y-collideBoxTemp.Height <= block.hitBox.Y+block.hitBox.Height 
                    && oldPosition.X-collideBoxTemp.Width/2 < block.hitBox.X+block.hitBox.Width && oldPosition.X+collideBoxTemp.Width/2 > block.hitBox.X + 1 )
                {
                    isCollideBottom = true;
                    canJump = false;
                }

                // The ceiling blocks only upward entries: the old head must have been at or below
                // the block's bottom. The head is then placed at that bottom. For block Y=64,
                // height 32 and a 48 box, newPosition.Y becomes 144.
                if (block.hitBox.Intersects(getCollideBox(newPosition))) {
                    
                    if(oldPosition.Y - getCollideBox(newPosition).Height >= block.hitBox.Y + block.hitBox.Height){
                        newPosition.Y = (float)(block.hitBox.Y+block.hitBox.Height)+getCollideBox(newPosition).Height;
                        jumpSpeed = 0;
                        isCollideBottom = true;
                        canJump = false;
                    }
                    // For a crouch in this or the last frame, the fixed crouch height of 32 is
                    // used, with one extra pixel of clearance.
                    if(isLastCringe || isCringe){
                        if(oldPosition.Y - 32 >= block.hitBox.Y + block.hitBox.Height){
                            newPosition.Y = (float)(block.hitBox.Y+block.hitBox.Height)+getCollideBox(newPosition).Height+1;
                            jumpSpeed = 0;
                            canJump = false;
                        }
                    }
                }
            }

            //top
            foreach (Block block in colTopBlocks)
            {
                // A landing counts only if the old feet were at most 1 px below the block's top.
                if (block.hitBox.Intersects(getCollideBox(newPosition)) && oldPosition.Y - 1 <= block.hitBox.Y)
                {
                    // Feet go 1 px into the block so the box still overlaps it next frame. That
                    // keeps isOnGround true while standing still, when no fall is applied.
                    newPosition.Y = block.hitBox.Y+1;
                    // The landing sound plays only after a real fall faster than 1.5 px per frame,
                    // not on each frame of standing.
                    if (fallSpeed > 1.5) {
                        AudioHandler.playSoundEffect("step");
                    }
                    fallSpeed = 0;
                    isOnGround = true;
                    countGripBlocks++;
                    totalGrip += level.tileMap.getTile(block.tileId).grip;
                    totalSpeed += level.tileMap.getTile(block.tileId).speed;
                    // Each landing updates the respawn point used after falling out of the world.
                    lastSaveBlockVector = block.position;
                    // Floor and ceiling contact at once means there is no room to stand, so crouch
                    // is forced. This also blocks jumping through the jump condition in Update.
                    if(isCollideBottom){
                        isCringe = true;
                        isCringeForced = true;
                    }
                }
            }

            //left
            collideBoxTemp = collideBox;
            // Re-selects the box because the floor pass may have changed the crouch and fluid
            // state.
            if (isInFluid) {
                collideBoxTemp = collideBoxSwimming;
            }
            foreach (Block block in colLeftBlocks)
            {
                // A left wall face stops only rightward moves whose old left edge was left of the
                // face. The feet must be more than 1 px below the block top, so the floor
                // underfoot is not a wall, and the head must be above the block's bottom.
                if (block.hitBox.Intersects(getCollideBox(newPosition)) && newPosition.Y - 1 > block.hitBox.Y && newPosition.Y-collideBoxTemp.Height < block.hitBox.Y+block.hitBox.Height && oldPosition.X - collideBoxTemp.Width / 2 < block.hitBox.X && oldPosition.X < newPosition.X)
                {
                    // Puts the right edge on the block's left face: X minus 9 standing, or minus
                    // 18 swimming. Limiting speed to 30 px/s stops speed building up while pushing
                    // into the wall.
                    newPosition.X = (float)block.hitBox.X - (collideBoxTemp.Width / 2);
                    if(moveSpeed > 30){
                        moveSpeed = 30;
                    }
                }
                
            }

            //right
            foreach (Block block in colRightBlocks)
            {
                // Mirror of the left-face test for leftward moves into a block's right face.
                if (block.hitBox.Intersects(getCollideBox(newPosition)) && newPosition.Y - 1 > block.hitBox.Y && newPosition.Y-collideBoxTemp.Height < block.hitBox.Y+block.hitBox.Height && oldPosition.X + collideBoxTemp.Width / 2 > block.hitBox.X+block.hitBox.Width && oldPosition.X > newPosition.X)
                {
                    newPosition.X = (float)(block.hitBox.X + block.hitBox.Width) + (collideBoxTemp.Width / 2);
                    if(moveSpeed < -30){
                        moveSpeed = -30;
                    }
                }
            }

            //dealDmg
            foreach (Block block in colDealDmgBlocks)
            {
                Tile t = level.tileMap.getTile(block.tileId);
                Rectangle blockRect = block.hitBox;

                // Damage applies only within a smaller inner rectangle. A 32-pixel tile with
                // softZone 6 hurts only in its central 20x20.
                if (t.softZone > 0) {
                    blockRect.X += (int)t.softZone;
                    blockRect.Y += (int)t.softZone;
                    blockRect.Width -= (int)(t.softZone * 2);
                    blockRect.Height -= (int)(t.softZone * 2);
                }

                // One life per hit, then 2 s of invulnerability so touching several damage blocks
                // costs one life. With no life left, the player dies.
                if (blockRect.Intersects(getCollideBox(newPosition))) {
                    if (!isInvulnerable) {
                        if (life > 0) {
                            life --;
                            playHitSound();
                            isInvulnerable = true;
                            invulnerableTime = 2;
                        } else {
                            isDeath = true;
                        }
                    }
                }
            }
            
            // Grip and ground speed are the mean over the floor tiles landed on this frame, with
            // grip at least 0.33. A 0.1 and a 1.0 tile give 0.55. In the air they fall back to 0.5
            // and 1.
            if (countGripBlocks > 0) {
                groundGrip = totalGrip / countGripBlocks;
                groundSpeed = totalSpeed / countGripBlocks;
                if (groundGrip < 0.33f) {
                    groundGrip = 0.33f;
                }
            } else {
                groundGrip = 0.5f;
                groundSpeed = 1;
            }

            return newPosition;
        }

        /// <summary>
        /// Applies each overlapping item by its effectType and effectValue, adds sparkles and a
        /// sound, and removes collected items from the chunk after the loop. Money is always
        /// collected. Life and air are collected only when not already full, so otherwise they stay
        /// in place.
        /// </summary>
        public void checkItemColliding(Chunk chunk, Vector2 newPosition, Level level) {
            List<Item> itemsToRemove = new List<Item>();
            foreach (Item item in chunk.items)
            {
                if (item.hitBox.Intersects(getCollideBox(newPosition))) {
                    MyItem toDoItem = level.itemList.getItem(item.itemId);
                    // effectValue is parsed as a number and added to the level score through
                    // setScore.
                    if (toDoItem.effectType == "get money") {

                        float score = level.score;
                        score += float.Parse(toDoItem.effectValue);
                        level.setScore(score);

                        //sparkle
                        for (int i = 0; i < 3; i++) {
                            // Three sparkles land at random points inside the item's 32-pixel
                            // tile.
                            Vector2 sparklePos = (item.position)*32;
                            sparklePos.X
                                += (float) Helper.getDoubleRandom(0, 32);
                            sparklePos.Y
                                += (float) Helper.getDoubleRandom(0, 32);
                            Sprite sparkle = new Sprite(MyTextures.sparkle01, sparklePos, 0.5f, 0.5f, false, Vector2.Zero, toDoItem.particelColor);
                            level.addSprite(sparkle);
                        }

                        itemsToRemove.Add(item);
                        //play sound
                        AudioHandler.playSoundEffect("catchMoney");
                    }
                    // Adds the parsed value to life, clamped to maxLife.
                    if (toDoItem.effectType == "get life" && life < maxLife) {
                        life += int.Parse(toDoItem.effectValue);
                        if (life > maxLife) {
                            life = maxLife;
                        }

                        //sparkle
                        for (int i = 0; i < 3; i++) {
                            Vector2 sparklePos = (item.position)*32;
                            sparklePos.X
                                += (float) Helper.getDoubleRandom(0, 32);
                            sparklePos.Y
                                += (float) Helper.getDoubleRandom(0, 32);
                            Sprite sparkle = new Sprite(MyTextures.sparkle01, sparklePos, 0.5f, 0.5f, false, Vector2.Zero, toDoItem.particelColor);
                            level.addSprite(sparkle);
                        }
                        itemsToRemove.Add(item);
                        //play sound
                        AudioHandler.playSoundEffect("catchHeart");
                    }
                    if (toDoItem.effectType == "get air" && air < maxAir) {
                        // Picking up air also restarts the air timer, so the next loss is a full 6
                        // s away.
                        airTimer = 0;
                        air += int.Parse(toDoItem.effectValue);
                        if (air > maxAir) {
                            air = maxAir;
                        }

                        //sparkle
                        for (int i = 0; i < 6; i++) {
                            Vector2 sparklePos = (item.position)*32;
                            sparklePos.X
                                += (float) Helper.getDoubleRandom(0, 32);
                            sparklePos.Y
                                += (float) Helper.getDoubleRandom(0, 32);
                            Sprite sparkle = new Sprite(MyTextures.bubble01, sparklePos, (float)Helper.getDoubleRandom(0.5, 2), (float)Helper.getDoubleRandom(0.2, 0.55), false, Vector2.Zero, toDoItem.particelColor);
                            level.addSprite(sparkle);
                        }
                        itemsToRemove.Add(item);
                        //play sound
                        AudioHandler.playSoundEffect("water-bouble-plop");
                    }
                }
            }
            //Has to do like this because cant remove while iterating through
            foreach (Item item in itemsToRemove) {
                chunk.items.Remove(item);
            }
        }

        /// <summary>
        /// Fires overlapping event blocks each frame they overlap: always-blocks every time, and
        /// crawl-blocks only while crouching.
        /// </summary>
        public void checkEventBlockColliding(List<EventBlock> eventBlocks, Vector2 newPosition, Level level) {
            foreach(EventBlock eventBlock in eventBlocks) {
                if (eventBlock.eventTrigger == EventTrigger.always) {
                    eventBlock.triggerEvents(level);
                }
                else if (eventBlock.eventTrigger == EventTrigger.crawl) {
                    if (isCringe) {
                        eventBlock.triggerEvents(level);
                    }
                }
                else if (eventBlock.eventTrigger == EventTrigger.touch) {
                    
                }
            }
        }

        /// <summary>
        /// Each living enemy whose hitbox meets the player is tested for its damaging area first,
        /// so that wins when both areas overlap. Otherwise, hitting its vulnerable area calls hit()
        /// and bounces the player up.
        /// </summary>
        public void checkEnemyColliding(Chunk chunk, Vector2 newPosition, Vector2 oldPosition, Level level) {
            Rectangle playerHitbox = getCollideBox(newPosition);
            foreach(Enemy enemyController in level.enemies) {
                if (enemyController.enemy.getHitBox().Intersects(playerHitbox) && enemyController.enemy.isAlive) {
                    if (enemyController.enemy.IntersectsDealDmgHitbox(playerHitbox)) {
                        if (!isInvulnerable) {
                            if (life > 0) {
                                life --;
                                playHitSound();
                                isInvulnerable = true;
                                invulnerableTime = 2;
                            } else {
                                isDeath = true;
                            }
                        }
                    }
                    else if (enemyController.enemy.IntersectsGetDmgHitbox(playerHitbox)) {
                        enemyController.enemy.hit();
                        for (int i = 0; i < 3; i++) {
                            // Three sparkles just above the enemy's rectangle, jittered by up to
                            // 16 px.
                            Vector2 sparklePos = enemyController.enemy.position;
                            sparklePos.Y -= enemyController.enemy.rect.Height + 4;
                            sparklePos.X += (float) Helper.getDoubleRandom(0, 16);
                            sparklePos.Y += (float) Helper.getDoubleRandom(0, 16);
                            Sprite sparkle = new Sprite(MyTextures.sparkle01, sparklePos, 0.4f, 0.35f, false, Vector2.Zero);
                            level.addSprite(sparkle);
                        }
                        // The bounce starts a fresh jump at 1.1 times the normal start speed
                        // (5.775). The non-zero fallSpeed keeps the player from jumping again
                        // until landing.
                        isInJump = true;
                        isOnGround = false;
                        jumpSpeed = startJumpSpeed*1.1f;
                        fallSpeed = 0.2f;
                    }
                }
            }
        }
    }
}
