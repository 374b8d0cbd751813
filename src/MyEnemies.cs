using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace MoneyRunner
{
    /// <summary>
    /// Catalogue of enemy kinds by id. Each level enemy starts as a copy of its kind.
    /// </summary>
    public static class MyEnemies
    {
        static List<MyEnemy> enemies = new List<MyEnemy>();

        /// <summary>
        /// Needs the textures, so it runs after MyTextures.loadTextures.
        /// </summary>
        public static void LoadMyEnemies()
        {
            enemies = new List<MyEnemy>();
            enemies.Add(new MyEnemy(1, MyTextures.whiteSkelletonLeft, MyTextures.whiteSkelletonRight, new Rectangle(0, 0, 24, 48), 40, 1, false));
            enemies.Add(new MyEnemy(2, MyTextures.BlackSkelletonLeft, MyTextures.BlackSkelletonRight, new Rectangle(0, 0, 24, 48), 60, 2, false));
            enemies.Add(new MyEnemy(3, MyTextures.SharkLeft, MyTextures.SharkRight, new Rectangle(0, 0, 64, 32), 50, 1, true));
        }

        /// <summary>
        /// Returns the kind with that id, or null when none matches.
        /// </summary>
        public static MyEnemy getEnemy(int id)
        {
            return enemies.Find(x => x.id == id);
        }
    }
}
