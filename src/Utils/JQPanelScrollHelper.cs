/*
 * Makes a click anywhere inside a panel select that panel, so it takes focus and the mouse wheel
 * scrolls it. The public method hooks the panel itself, and the private one walks the child tree.
 */
using System.Windows.Forms;

namespace DeviceDecode.Utils
{
    class JQPanelScrollHelper
    {
        /// <summary>
        /// 让面板的滚动条此时晌应鼠标滚轮事件
        /// </summary>
        /// <param name="panel"></param>
        public static void InitializePanelScroll(Panel panel)
        {
            panel.Click += ((obj, arg) => { panel.Select(); });

            InitializePanelScroll(panel, panel);            
        }

        private static void InitializePanelScroll(Control container,Control panelRoot)
        {
            foreach (Control ctl in container.Controls)
            {
                // Containers are hooked and descended into; labels are only hooked. Other
                // controls, such as inputs, keep their own click behaviour and focus.
                if (ctl is Panel || ctl is GroupBox || ctl is SplitContainer || ctl is TabControl || ctl is UserControl)
                {
                    ctl.Click += ((obj,arg)=>{panelRoot.Select();});
                    InitializePanelScroll(ctl, panelRoot);
                }
                else if(ctl is Label)
                {                    
                    ctl.Click += ((obj,arg)=>{panelRoot.Select();});
                }
            }
        }
    }
}
