/*
 * Draws a short-lived visual that moves in a straight line at moveVector per second, spins
 * steadily and counts down lifeTime. When lifeTime drops below zero it sets canRemove. Draw tests
 * visibility in world coordinates against the camera, then converts to screen coordinates by
 * subtracting the camera position and multiplying by the screen scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
 

namespace MoneyRunner
{
    //Einfaches Sprite mit Lebenszeit, Bewegung und Drehung
    public class Sprite
    {
        public Texture2D texture { get; private set; }
        public Vector2 position { get; private set; }
        public Vector2 origin { get; private set; }
        public float scale { get; private set; }
        public float rotation { get; private set; }
        public bool affectByGravity { get; private set; }
        public float gravity { get; private set; }
        public Vector2 moveVector { get; private set; }
        public float lifeTime { get; private set; }
        public bool canRemove { get; private set; }
        public Color color { get; private set; }
        /// <summary>
        /// Screen scale copied once at construction and applied to both the position and the size
        /// when drawing.
        /// </summary>
        float dScale;

        public Sprite(Texture2D texture, Vector2 position, float lifeTime, float scale, bool affectByGravity, Vector2 moveVector)
        {
            this.texture = texture;
            // Integer division centres the origin; a 33-pixel-wide texture gets origin X 16.
            this.origin = new Vector2(texture.Width / 2, texture.Height / 2);
            this.position = position;
            this.lifeTime = lifeTime;
            this.scale = scale;
            this.affectByGravity = affectByGravity;
            this.gravity = 1;
            this.moveVector = moveVector;
            // The starting angle is random in [0, 1) radians, so sprites created together do not
            // spin in step.
            this.rotation = (float)Helper.getDoubleRandom(0, 1);
            canRemove = false;
            this.color = Color.White;
            dScale = Game1.screenScale;
        }
        public Sprite(Texture2D texture, Vector2 position, float lifeTime, float scale, bool affectByGravity, Vector2 moveVector, Color color) : 
            this(texture, position, lifeTime,scale, affectByGravity, moveVector)
        {
            this.color = color;

        }
        //Updatet das Objekt: dreht und bewegt es und verringert die Lebenszeit.
        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Rotation advances 3 radians per second.
            rotation += dt*3f;
            position += moveVector*dt;
            lifeTime -= dt;
            // The test is strictly below zero; a lifeTime of 0 is flagged after the first Update
            // with any elapsed time.
            if(lifeTime < 0)
            {
                canRemove = true;
            }
        }
        //Zeichnet das Objekt solange es NICHT außerhalb der Kameraposition ist.
        public void Draw(SpriteBatch sb, Camera camera)
        {
            // This visibility test uses world coordinates: the sprite is drawn centred on position
            // (its origin), with the size multiplied by scale.
            Rectangle destRect = new Rectangle((int)(position.X - origin.X * scale), (int)(position.Y - origin.Y * scale), (int)(texture.Bounds.Width * scale), (int)(texture.Bounds.Height * scale));
            if (camera.Intersects(destRect))
            {
                // Example: a position of (500, 200), a camera at (400, 100) and a dScale of 2 put
                // the sprite's centre at screen (200, 200).
                sb.Draw(texture, (position - camera.cameraPosition) * dScale, texture.Bounds, color, rotation, origin, dScale * scale, SpriteEffects.None, 0);
            }
        }

        public Rectangle getHitbox()
        {
            // A 32*scale square centred on position, independent of the texture's actual size.
            return new Rectangle((int)(position.X-16*scale), (int)(position.Y - 16 * scale), (int)(32 * scale), (int)(32 * scale));
        }
    }
}
