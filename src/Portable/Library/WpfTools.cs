namespace VeldaTro.Britenix.Portable.Library
{
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// WpfTools
    /// </summary>
    public class WpfTools
    {
        /// <summary>
        /// CatchKey
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>True(ignore) false(don't ignore)</returns>
        public static bool InputIgnoreKey(Key key)
        {
            // Key.System is reported while Alt is part of the chord, so Alt combinations do not
            // arrive as ordinary keys.
            if (key == Key.System)
            {
                return true; // ignore
            }

            if ((key == Key.LeftAlt) || (key == Key.RightAlt))
            {
                return true;
            }

            if ((key == Key.LeftShift) || (key == Key.RightShift))
            {
                return true;
            }

            if ((key == Key.LeftCtrl) || (key == Key.RightCtrl))
            {
                return true;
            }

            // While Alt is held, every key is ignored.
            if ((Keyboard.IsKeyDown(Key.LeftAlt) == true) || (Keyboard.IsKeyDown(Key.RightAlt) == true))
            {
                return true;
            }

            if ((Keyboard.IsKeyDown(Key.LeftCtrl) == true) || (Keyboard.IsKeyDown(Key.RightCtrl) == true))
            {
                // While Ctrl is held, only A gets through, so Ctrl+A passes and every other Ctrl
                // shortcut is filtered out.
                if (key.ToString() != "A")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Convert a six hex digit string to a SolidColorBrush
        /// </summary>
        /// <param name="strColour">The colour as a six hex digit string</param>
        /// <returns>SolidColorBrush</returns>
        public static SolidColorBrush BrushFromString(string strColour)
        {
            // Pass string "#" plus strColour parameter
            return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#" + strColour));
        }
    }
}
