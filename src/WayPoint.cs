/*
 * Holds one 2D target point, set only by the constructor, for paths between level pads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MoneyRunner
{
    public class WayPoint
    {

        public Vector2 point { get; private set; }

            public WayPoint(Vector2 point){
                this.point = point;
        }

    }
}
