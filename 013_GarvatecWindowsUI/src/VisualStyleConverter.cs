/*
 * Maps a Janus GridEX visual style to the matching style enum of other Janus controls (Common, UI,
 * ButtonBar, CalendarCombo and docking panel), and maps a UI style back to a GridEX style. Each
 * method is a stateless switch with no shared fields, so the methods can be called in any order
 * and from any thread. Any input not named in a case falls to the Office2003 value of the target
 * enum rather than throwing. Only ToCommon and ToUI are extension methods; the rest must be called
 * as VisualStyleConverter.ToX(style). The target names do not line up, so one GridEX value can
 * land on differently named results: VS2005 gives Common Standard but ButtonBar VS2008.
 */
namespace Garvatec.Windows.UI
{
    /// <summary>
    /// Converts between the various known VisualStyle enumerations. This is necessary because they are all different
    /// over different versions of the component libraries.
    /// </summary>
    public static class VisualStyleConverter
    {
        /// <summary>
        /// Converts the original GridEX style to the equivalent Common style.
        /// </summary>
        public static Janus.Windows.Common.VisualStyle ToCommon(this Janus.Windows.GridEX.VisualStyle originalStyle)
        {
            // Standard and Office2003 both yield Common Office2003, so the result cannot tell
            // those two GridEX styles apart.
            switch (originalStyle)
            {
                case Janus.Windows.GridEX.VisualStyle.Standard:
                    return Janus.Windows.Common.VisualStyle.Office2003;

                // VS2005 lands on Common Standard, not on a Visual Studio-named value, so a check
                // against Common.VisualStyle.Standard matches grids that use VS2005.
                case Janus.Windows.GridEX.VisualStyle.VS2005:
                    return Janus.Windows.Common.VisualStyle.Standard;

                case Janus.Windows.GridEX.VisualStyle.Office2003:
                    return Janus.Windows.Common.VisualStyle.Office2003;

                case Janus.Windows.GridEX.VisualStyle.Office2007:
                    return Janus.Windows.Common.VisualStyle.Office2007;
                    
                case Janus.Windows.GridEX.VisualStyle.Windows7:
                    return Janus.Windows.Common.VisualStyle.Windows7;

                // Any value not listed above, including an integer cast to the enum, returns
                // Office2003 instead of raising an error.
                default:
                    return Janus.Windows.Common.VisualStyle.Office2003;
            }
        }

        /// <summary>
        /// Converts the original GridEX style to the equivalent UI style.
        /// </summary>
        public static Janus.Windows.UI.VisualStyle ToUI(this Janus.Windows.GridEX.VisualStyle originalStyle)
        {
            // Same shape as ToCommon, except that VS2005 keeps its Visual Studio name here instead
            // of becoming Standard.
            switch (originalStyle)
            {
                case Janus.Windows.GridEX.VisualStyle.Standard:
                    return Janus.Windows.UI.VisualStyle.Office2003; //defauly to office, but if the GridEX is using the default, go with it.

                case Janus.Windows.GridEX.VisualStyle.VS2005:
                    return Janus.Windows.UI.VisualStyle.VisualStudio2005;

                case Janus.Windows.GridEX.VisualStyle.Office2003:
                    return Janus.Windows.UI.VisualStyle.Office2003;

                case Janus.Windows.GridEX.VisualStyle.Office2007:
                    return Janus.Windows.UI.VisualStyle.Office2007;

                case Janus.Windows.GridEX.VisualStyle.Windows7:
                    return Janus.Windows.UI.VisualStyle.Windows7; //Well, that's handy!

                // Unlisted GridEX values fall back to Office2003, the same result as Standard and
                // Office2003.
                default:
                    return Janus.Windows.UI.VisualStyle.Office2003;
            }
        }

        /// <summary>
        /// Converts the original GridEX style to the equivalent ButtonBar style.
        /// </summary>
        public static Janus.Windows.ButtonBar.VisualStyle ToButtonBar(Janus.Windows.GridEX.VisualStyle originalStyle)
        {
            // Standard and VS2005 each move one step along the ButtonBar enum (Standard gives
            // VS2005, VS2005 gives VS2008), while the Office and Windows7 styles keep their names.
            switch (originalStyle)
            {
                case Janus.Windows.GridEX.VisualStyle.Standard:
                    return Janus.Windows.ButtonBar.VisualStyle.VS2005;

                case Janus.Windows.GridEX.VisualStyle.VS2005:
                    return Janus.Windows.ButtonBar.VisualStyle.VS2008;

                case Janus.Windows.GridEX.VisualStyle.Office2003:
                    return Janus.Windows.ButtonBar.VisualStyle.Office2003;
                    
                case Janus.Windows.GridEX.VisualStyle.Office2007:
                    return Janus.Windows.ButtonBar.VisualStyle.Office2007;

                case Janus.Windows.GridEX.VisualStyle.Windows7:
                    return Janus.Windows.ButtonBar.VisualStyle.Windows7;

                // Unlisted values return Office2003, matching the fallback of every other method
                // in this class.
                default:
                    return Janus.Windows.ButtonBar.VisualStyle.Office2003;
            }
        }

        /// <summary>
        /// Converts the original GridEX style to the equivalent CalendarCombo style.
        /// </summary>
        public static Janus.Windows.CalendarCombo.VisualStyle ToCalendarCombo(Janus.Windows.GridEX.VisualStyle originalStyle)
        {
            // In this mapping every listed GridEX value keeps its own name, Standard included,
            // unlike ToCommon, ToUI, ToButtonBar and ToPanel.
            switch (originalStyle)
            {
                case Janus.Windows.GridEX.VisualStyle.Standard:
                    return Janus.Windows.CalendarCombo.VisualStyle.Standard;

                case Janus.Windows.GridEX.VisualStyle.VS2005:
                    return Janus.Windows.CalendarCombo.VisualStyle.VS2005;

                case Janus.Windows.GridEX.VisualStyle.Office2003:
                    return Janus.Windows.CalendarCombo.VisualStyle.Office2003;
                    
                case Janus.Windows.GridEX.VisualStyle.Office2007:
                    return Janus.Windows.CalendarCombo.VisualStyle.Office2007;
                    
                case Janus.Windows.GridEX.VisualStyle.Windows7:
                    return Janus.Windows.CalendarCombo.VisualStyle.Windows7;

                default:
                    return Janus.Windows.CalendarCombo.VisualStyle.Office2003;
            }
        }

        /// <summary>
        /// Converts the original GridEX style to the equivalent docking panel style.
        /// </summary>
        public static Janus.Windows.UI.Dock.PanelVisualStyle ToPanel(Janus.Windows.GridEX.VisualStyle originalStyle)
        {
            // Follows the same shift as ToButtonBar: Standard gives VisualStudio2005 and VS2005
            // gives VisualStudio2008. A docking panel and a button bar built from one GridEX style
            // therefore get matching Visual Studio variants.
            switch (originalStyle)
            {
                case Janus.Windows.GridEX.VisualStyle.Standard:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.VisualStudio2005;

                case Janus.Windows.GridEX.VisualStyle.VS2005:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.VisualStudio2008;

                case Janus.Windows.GridEX.VisualStyle.Office2003:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;

                case Janus.Windows.GridEX.VisualStyle.Office2007:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;

                case Janus.Windows.GridEX.VisualStyle.Windows7:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.Windows7;

                default:
                    return Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            }
        }

        /// <summary>
        /// Converts the original UI style to the equivalent GridEX style.
        /// </summary>
        public static Janus.Windows.GridEX.VisualStyle ToGridEX(Janus.Windows.UI.VisualStyle originalStyle)
        {
            // This is the reverse direction. UI.VisualStyle.Default is named explicitly and maps
            // to Office2003, which is the same value the fallback returns.
            switch (originalStyle)
            {
                // Worked round trip: GridEX Standard goes through ToUI to UI Office2003, and then
                // through ToGridEX to GridEX Office2003, so Standard does not come back. GridEX
                // VS2005 goes to VisualStudio2005 and returns as VS2005.
                case Janus.Windows.UI.VisualStyle.Standard:
                    return Janus.Windows.GridEX.VisualStyle.Standard;

                case Janus.Windows.UI.VisualStyle.Default:
                    return Janus.Windows.GridEX.VisualStyle.Office2003;

                case Janus.Windows.UI.VisualStyle.Office2003:
                    return Janus.Windows.GridEX.VisualStyle.Office2003;

                case Janus.Windows.UI.VisualStyle.Office2007:
                    return Janus.Windows.GridEX.VisualStyle.Office2007;

                case Janus.Windows.UI.VisualStyle.Windows7:
                    return Janus.Windows.GridEX.VisualStyle.Windows7;

                // This is the only case that turns a Visual Studio-named UI style back into GridEX
                // VS2005. Any other UI value not listed here drops to Office2003.
                case Janus.Windows.UI.VisualStyle.VisualStudio2005:
                    return Janus.Windows.GridEX.VisualStyle.VS2005;

                default:
                    return Janus.Windows.GridEX.VisualStyle.Office2003;
            }
        }
    }
}
