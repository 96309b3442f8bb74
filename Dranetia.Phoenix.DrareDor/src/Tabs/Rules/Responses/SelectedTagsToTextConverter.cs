/*
 * One-way value converter that joins a list of tag strings into text with one tag per line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    public class SelectedTagsToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning Binding.DoNothing keeps the target's current text while the value is null
            // or unset.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // A value that is not a List<string>, or an empty list, produces an empty string.
            var selectedTags = value as List<string>;
            
            string selectedTagsText = "";

            if (selectedTags?.Count > 0)
            {
                foreach (string tag in selectedTags)
                {
                    // Every tag, including the last one, is followed by a newline, so ["x","y"]
                    // becomes "x", a newline, "y" and a newline.
                    selectedTagsText += tag + Environment.NewLine;
                }
            }

            return selectedTagsText;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
