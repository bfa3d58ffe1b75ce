/*
 * Looks up brushes and colors in the application-wide resource dictionary by key, and returns
 * transparent when the key is absent, so callers always get a usable value.
 */
using System.Windows;
using System.Windows.Media;

namespace ELBELIA.Common
{
    public static class ColorTheme
    {
        public static SolidColorBrush GetBrush(string resourceKey)
        {
            if (!Application.Current.Resources.Contains(resourceKey))
            {
                return Brushes.Transparent;
            }
            
            // A key that is present must hold a SolidColorBrush, or this cast throws
            // InvalidCastException.
            return (SolidColorBrush)Application.Current.Resources[resourceKey];
        }
        
        public static Color GetColor(string resourceKey)
        {
            if (!Application.Current.Resources.Contains(resourceKey))
            {
                return Brushes.Transparent.Color;
            }
            
            return ((SolidColorBrush)Application.Current.Resources[resourceKey]).Color;
        }
    }
}
