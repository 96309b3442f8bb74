/*
 * Holds label settings: the field to show, font color and font size. A builder edits one private
 * instance seeded with defaults, black text at size 12 and no field, then hands it out through an
 * implicit conversion.
 */
using System;
using System.Linq;
using VxMap.API.Models.Symbols;
using VxMap.API.Util;
using Color = VxMap.API.Models.Symbols.Color;

namespace VxMap.API.Models.Labels
{
	[Serializable]
	public class LabelDefinition
	{

		private const int DEFAULT_FONT_SIZE = 12;

		private LabelDefinition()
		{
			LabelField = Maybe<Field>.None;
			FontColor = Color.Black;
			FontSize = DEFAULT_FONT_SIZE;
		}  

		public Maybe<Field> LabelField { get; private set; }
		public Color FontColor { get; private set; }
		public int FontSize { get; private set; }

		public class Builder
		{
			private readonly LabelDefinition _labelDefinition;
			

			public Builder()
			{
				_labelDefinition = new LabelDefinition();
			}

			public Builder SetField(Field labelField)
			{
				_labelDefinition.LabelField = Maybe.Create(labelField);
				return this;
			}

			public Builder SetFontColor(Color color)
			{
				_labelDefinition.FontColor = color;
				return this;
			}
			public Builder SetFontSize(int fontSize)
			{
				// Zero and negative sizes throw, keeping FontSize at least 1.
				if(fontSize <= 0)
					throw new ArgumentOutOfRangeException(nameof(fontSize), "Must be positive and non-zero.");
				_labelDefinition.FontSize = fontSize;
				return this;
			}
			/// <summary>
			/// A field is required; SetField(null) stores Maybe.None, so it also fails here. Each
			/// conversion returns the same instance, so later setter calls change definitions
			/// already handed out.
			/// </summary>
			public static implicit operator LabelDefinition(Builder builder)
			{
				if (!builder._labelDefinition.LabelField.Any())
				{
					throw new InvalidOperationException(
						$"{nameof(LabelField)} must be set.");
				}
				return builder._labelDefinition;
			}
		}
	}
}
