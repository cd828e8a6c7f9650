/*
 * Wraps MessageBox.Show so each call takes an LCID and adds right-to-left reading when the Util
 * helper says that locale needs it. The six Show overloads mirror the standard ones; arguments a
 * caller omits are filled with an empty caption, the OK button, no icon and the first button as
 * default.
 */
using System.Windows.Forms;

namespace TORVIDEX.UI
{
    public class TorvidexMessageBox
    {
        #region Show Message Box

        public static DialogResult Show(string text, int lcid)
        {
            // default(MessageBoxOptions) is zero, meaning no flags, so left-to-right locales get a
            // plain box.
            MessageBoxOptions options = (Util.Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            return MessageBox.Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, options);
        }
        public static DialogResult Show(string text, string caption, int lcid)
        {
            MessageBoxOptions options = (Util.Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, options);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, int lcid)
        {
            MessageBoxOptions options = (Util.Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            return MessageBox.Show(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, options);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int lcid)
        {
            MessageBoxOptions options = (Util.Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            return MessageBox.Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options);
        }
        /// <summary>
        /// Besides the last overload, this is the only one that lets the caller choose the default
        /// button.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int lcid)
        {
            MessageBoxOptions options = (Util.Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : default(MessageBoxOptions));
            return MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, int lcid)
        {
            // The caller's options are kept and RtlReading is only added, never cleared, so a
            // caller passing it for a left-to-right locale still gets it.
            if (Util.Utility.isLayoutRightToLeftEnv(lcid))
            {
                options |= MessageBoxOptions.RtlReading;
            }
            return MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }

        #endregion
    }
}
