using System.Drawing;
using System.Windows.Forms;

namespace TORVIDEX.UI.Util
{
    class Utility
    {
        /// <summary>
        /// 右から左にレイアウトする必要があるかどうかを判断する
        /// </summary>
        public static bool isLayoutRightToLeftEnv(int lcid)
        {
            //LCIDの下位10ビット(プライマリ言語ID)を取り出し、指定された言語であるかどうかを比較します
            int tmpLCID = lcid & 0x3ff;
            // The mask keeps only the primary language bits. For example, LCID 0x0401 & 0x3ff
            // gives 0x01, which matches this list, while a sublanguage change in the upper bits
            // does not affect the result. The list holds Arabic, Hebrew, Urdu and Persian.
            int[] rtlPrimaryLanguages = { 0x01, 0x0d, 0x20, 0x29 };

            foreach (int primaryLanguage in rtlPrimaryLanguages)
            {
                if (tmpLCID == primaryLanguage)
                {
                    return true;
                }
            }
            // Any primary language not in the list gets a left-to-right layout.
            return false;
        }

        /// <summary>
        /// 子の容器からの右から左のレイアウトを設定し、
        /// オプションでresetAnchorジオメトリアンカー反射
        /// </summary>
        public static void SetR2LChildContainers(Control ctrl, bool resetAnchor)
        {
            //すべてのコントロールが「フォーム」のプロパティによって反映されていないように見えます
            //さらに、いくつかは、ここに特別な扱いが必要です
            if (ctrl.RightToLeft != RightToLeft.Yes)
            {
                // The property is assigned only when it differs, which avoids redundant
                // property-change work on every visited control.
                ctrl.RightToLeft = RightToLeft.Yes;
            }
            //正しいスクロールバーと、アイテムの右から左の配置を表示するButtonBoxたとえばテキストを含むListViewsなどある程度のコントロールは、それぞれのRightToLeftLayoutPropertyの設定が必要です
            if (ctrl is ListView)
            {
                ListView listView = (ListView)ctrl;
                if (!listView.RightToLeftLayout)
                {
                    listView.RightToLeftLayout = true;
                }
            }
            else if (ctrl is TreeView)
            {
                TreeView treeView = (TreeView)ctrl;
                if (!treeView.RightToLeftLayout)
                {
                    treeView.RightToLeftLayout = true;
                }
            }
            else if (ctrl is DateTimePicker)
            {
                DateTimePicker dateTimePicker = (DateTimePicker)ctrl;
                if (!dateTimePicker.RightToLeftLayout)
                {
                    dateTimePicker.RightToLeftLayout = true;
                }
            }


            // When resetAnchor is set, anchoring is mirrored before moving, so a control pinned to
            // the left edge stays pinned to the mirrored edge on resize.
            if (resetAnchor)
            {
                Utility.ResetAnchorReversal(ctrl);
            }

            Control updatedParent = null;

            //十分な接続容器からの右から左、その位置を再計算したいので、
            if (IsContainerDescendant(ctrl, out updatedParent) && !(ctrl is SplitterPanel))
            {
                // The control is mirrored inside the width of its direct parent, which its
                // Location is relative to.
                ctrl.Location = CalculateRTL(ctrl.Location, ctrl.Parent.ClientSize, ctrl.Size);
            }

            // A parent is repositioned before its children. The recursion then walks the whole
            // tree below ctrl.
            foreach (Control childControl in ctrl.Controls)
            {
                Utility.SetR2LChildContainers(childControl, resetAnchor);
            }
        }

        public static Point CalculateRTL(Point currentPoint, Size parentSize, Size currentSize)
        {
            // The distance from the left edge becomes the distance from the right edge. For
            // example, parent width 300, control width 100 and X 20 give a new X of 180. Y is
            // unchanged.
            return new Point(parentSize.Width - currentSize.Width - currentPoint.X, currentPoint.Y);
        }

        /// <summary>
        /// Resets the anchoring for the specified control.
        /// </summary>
        public static void ResetAnchorReversal(Control ctrl)
        {
            // Only a one-sided horizontal anchor is swapped. Anchors with both Left and Right, or
            // with neither, stay as they are, because stretching or floating is already symmetric.
            if (ctrl.Anchor.HasFlag(AnchorStyles.Left) && !ctrl.Anchor.HasFlag(AnchorStyles.Right))
            {
                ctrl.Anchor = (ctrl.Anchor & ~AnchorStyles.Left) | AnchorStyles.Right;
            }
            else if (ctrl.Anchor.HasFlag(AnchorStyles.Right) && !ctrl.Anchor.HasFlag(AnchorStyles.Left))
            {
                ctrl.Anchor = (ctrl.Anchor & ~AnchorStyles.Right) | AnchorStyles.Left;
            }
        }

        /// <summary>
        /// Gets whether or not the control is a descendant of specific control container types or not.
        /// </summary>
        private static bool IsContainerDescendant(Control ctrl, out Control ancestor)
        {
            Control cctrl = ctrl.Parent;
            while (cctrl != null)
            {
                // The search climbs past other parents and stops at the first Panel or GroupBox,
                // including derived types. If none exists up to the top, ancestor is null and the
                // method returns false.
                if (cctrl is Panel || cctrl is GroupBox)
                {
                    ancestor = cctrl;
                    return true;
                }
                cctrl = cctrl.Parent;
            }
            ancestor = null;
            return false;
        }
    }
}
