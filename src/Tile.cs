/*
 * Describes a tile type: which sides block movement, whether it is fluid, whether it hurts, and
 * its grip, speed and soft zone. Every constructor chains to the base one, which sets defaults and
 * reads the sides from the collide string. Those defaults are no collision, grip 1.5, speed 1 and
 * full visibility. The other overloads then overwrite only the values they take.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MoneyRunner
{
	public class Tile
	{
		public int id { get; protected set; }
		public Rectangle rectangle { get; protected set; }

		public bool isCollideTop { get; protected set; }
		public bool isCollideLeft { get; protected set; }
		public bool isCollideRight { get; protected set; }
		public bool isCollideBottom	{ get; protected set; }

		public bool isFluid { get; protected set; }				//pozwala na swobodny przeplyw sie
		public bool isFluidSurface { get; protected set; }		//pokazuje, czy jest nad woda coś
		/// <summary>
		/// Only this class can set it, unlike the protected setters of the other properties.
		/// </summary>
		public float fluidTransparncy { 
			get; private set; 
		}	//transparencja lub kolor

		public float grip { get; protected set; }				//1 to normalny poslizg, grip = 10 to beton...
		public float speed { get; protected set; }				// to czas dotyku 0 nic nie t
																//grip 0.5 f - lod

		public bool dealDmg { get; protected set; }
		public float softZone { get; protected set; }
		

		/// <summary>
		/// Sides are found by substring search, so "topleft" and "left top" both set top and left,
		/// and "none" sets no side.
		/// </summary>
		public Tile(int id, Rectangle rectangle, string collide)
		{
			this.id = id;
			this.rectangle = rectangle;

			isCollideTop = false;
			isCollideLeft = false;
			isCollideRight = false;
			isCollideBottom = false;

			isFluid = false;
			isFluidSurface = false;
			fluidTransparncy = 1.0f;			//wszystko widoczne
			dealDmg = false;

			grip = 1.5f;
			speed = 1.0f;
			
			softZone = 0.0f;

			//sprawdzanie kolizji
			if (collide.Contains("top"))
			{
				isCollideTop = true;
			}
			if (collide.Contains("left"))
			{
				isCollideLeft = true;
			}
			if (collide.Contains("right"))
			{
				isCollideRight = true;
			}
			if (collide.Contains("bottom"))
			{
				isCollideBottom = true;
			}
		}


		/// <summary>
		/// Fluid tiles get a fixed 32 by 32 rectangle, no collision and speed 0.6, while keeping
		/// the default grip of 1.5.
		/// </summary>
		public Tile(int id, bool isFluid, bool isFluidSurface, float fluidTransparncy, bool dealDmg, float softZone)
			: this(id, new Rectangle(0, 0, 32, 32), "none")
		{
			this.isFluid = isFluid;
			this.isFluidSurface = isFluidSurface;
			this.fluidTransparncy = fluidTransparncy;
			this.dealDmg = dealDmg;
			this.softZone = softZone;
			this.speed = 0.6f;
		}

		public Tile(int id, Rectangle rectangle, string collide, bool dealDmg, float softZone)
			: this(id, rectangle, collide)
		{
			this.dealDmg = dealDmg;
			this.softZone = softZone;
		}

		public Tile(int id, Rectangle rectangle, string collide, float grip, float speed)
			: this(id, rectangle, collide)
		{
			this.grip = grip;
			this.speed = speed;
		}

		/// <summary>
		/// Sets grip and speed as well as damage and soft zone, combining the two overloads above.
		/// </summary>
		public Tile(int id, Rectangle rectangle, string collide, bool dealDmg, float softZone, float grip, float speed)
			: this(id, rectangle, collide)
		{
			this.grip = grip;
			this.speed = speed;

			this.dealDmg = dealDmg;
			this.softZone = softZone;
		}
		
	}
}
