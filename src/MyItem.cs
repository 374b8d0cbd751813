/*
 * Stores one item's data: its id, its source rectangle on the item sheet, its effect type and
 * value as text, its animation type and its particle colour. The setters are private, so the
 * values are fixed once the item is constructed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MoneyRunner
{
	public class MyItem
	{
		public int id { get; private set; }
		public Rectangle rectangle { get; private set; }
		public string effectType { get; private set; }
		public string effectValue { get; private set; }
		public string animationType { get; private set; }
		public Color particelColor { get; private set; }

		/// <summary>
		/// Without a colour argument, the particle colour defaults to white.
		/// </summary>
		public MyItem(int id, Rectangle rectangle, string effectType, string effectValue, string animationType)
		{
			this.id = id;
			this.rectangle = rectangle;
			this.effectType = effectType;
			this.effectValue = effectValue;
			this.animationType = animationType;
			this.particelColor = Color.White;
		}

		/// <summary>
		/// Runs the shorter constructor first, then replaces its white default.
		/// </summary>
		public MyItem(int id, Rectangle rectangle, string effectType, string effectValue, string animationType, Color particelColor)
			: this(id, rectangle,  effectType, effectValue, animationType)
		{
			this.particelColor = particelColor;
		}
	}
}
