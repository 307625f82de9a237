/*
 * Runs an action on the thread that owns the control. From any other thread it uses Invoke, which
 * waits until the action finishes.
 */
using System;
using System.Windows.Forms;

namespace EVMETOR.ServerManagement
{
    public static class ControlExtension
    {
        /// <summary>
        /// 在控件所属的界面线程上执行（后台任务更新界面用）
        /// </summary>
        public static void MarshalInvoke(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
