using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Dranetia.Phoenix.UI.Tucson.Controls.Effects
{
    /// <summary>
    /// Implements an ShaderEffect which uses ChromaKeyShader.ps
    /// to produce transparent pixels based on product of color similarities
    /// in the YIQ colorspace.
    /// </summary>
    public class ChromaKeyEffect : ShaderEffect
    {
        /// <summary>
        /// Every instance loads its own PixelShader from the compiled shader resource in this
        /// assembly.
        /// </summary>
        private readonly PixelShader _shader = new PixelShader
        {
            UriSource = new Uri("pack://application:,,,/Dranetia.Phoenix.UI.Tucson;component/Controls/Effects/ChromaKeyShader.ps")
        };

        /// <summary>
        /// The default key color; the shared brush and the property default both use it, so content
        /// painted with ChromaKeyBrush turns transparent.
        /// </summary>
        private static readonly Color CHROMA_KEY_COLOR = (Color)ColorConverter.ConvertFromString("#00FE00");

        /// <summary>
        /// Sampler register 0 carries the element's rendered content into the shader.
        /// </summary>
        public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(ChromaKeyEffect), 0);
        /// <summary>
        /// The key color goes to shader constant register c0; any change to it is pushed to the
        /// shader through the callback.
        /// </summary>
        public static readonly DependencyProperty ChromaKeyColorProperty = DependencyProperty.Register("ChromaKeyColor", typeof(Color), typeof(ChromaKeyEffect), new UIPropertyMetadata(CHROMA_KEY_COLOR, PixelShaderConstantCallback(0)));

        static ChromaKeyEffect()
        {
            // The brush is frozen when possible so a single static instance can be shared across
            // threads and elements.
            ChromaKeyBrush = new SolidColorBrush(CHROMA_KEY_COLOR);
            if (ChromaKeyBrush.CanFreeze)
            {
                ChromaKeyBrush.Freeze();
            }
        }

        /// <summary>
        /// Constructor. A <see cref="ChromaKeyEffect" /> object is added to the
        /// <see cref="UIElement.Effect" /> property of a UIElement, and causes
        /// green coloured pixels within the display area to be displayed transparent.
        /// </summary>
        public ChromaKeyEffect()
        {
            // The shader must be assigned before UpdateShaderValue, so that the initial values
            // reach the loaded shader.
            PixelShader = _shader;
            ChromaKeyColor = CHROMA_KEY_COLOR;
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(ChromaKeyColorProperty);
        }

        public static SolidColorBrush ChromaKeyBrush { get; }

        public Brush Input
        {
            get => (Brush)GetValue(InputProperty);
            set => SetValue(InputProperty, value);
        }

        public Color ChromaKeyColor
        {
            get => (Color)GetValue(ChromaKeyColorProperty);
            set => SetValue(ChromaKeyColorProperty, value);
        }
    }
}
