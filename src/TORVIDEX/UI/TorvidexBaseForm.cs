/*
 * Base Windows Forms form that lets derived forms switch to right-to-left layout for a locale. The
 * SetR2LOrL2R overloads all funnel into the three-argument version, which asks the Util helper
 * whether the LCID needs right-to-left and, if so, flips this form and optionally its child
 * containers.
 */
namespace TORVIDEX.UI
{
    using System.Windows.Forms;
    using TORVIDEX.UI.Util;
    /// <summary>
    /// Windows form 基类
    /// </summary>
    public class TorvidexBaseForm: Form
    {
        #region Methods

        protected bool isLayoutRightToLeftEnv(int lcid)
        {
            return Utility.isLayoutRightToLeftEnv(lcid);

        }
        /// <summary>
        /// Set from Right to Left when the locale requires it
        /// </summary>
        /// <param name="lcid"></param>
        protected void SetR2LOrL2R(int lcid)
        {
            // Defaults to also processing child containers, with resetAnchor false.
            SetR2LOrL2R(lcid, true);

        }
        protected void SetR2LOrL2R(int lcid, bool setChildren)
        {
            SetR2LOrL2R(lcid, setChildren, false);
        }
        protected void SetR2LOrL2R(int lcid, bool setChildren, bool resetAnchor)
        {
            #region Modify Layout

            // When the check is false nothing is changed, so a form already set right-to-left
            // stays that way.
            if (Utility.isLayoutRightToLeftEnv(lcid))
            {
                SetR2L();
                if(setChildren)
                {
                    SetR2LChildContainers(this, resetAnchor);
                }
            }

            #endregion

        }

        protected void SetR2LChildContainers(Control ctrl, bool resetAnchor)
        {
            Utility.SetR2LChildContainers(ctrl, resetAnchor);
        }

        private void SetR2L()
        {
            // Each property is assigned only when it differs from the wanted value.
            if(RightToLeft != RightToLeft.Yes)
            {
                RightToLeft = RightToLeft.Yes;
            }
            if(!RightToLeftLayout)
            {
                RightToLeftLayout = true;
            }
        }

        #endregion

    }
}
