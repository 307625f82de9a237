/*
 * Lets API calls, which run off the UI thread, open or raise forms on the UI thread through a
 * context that Bootup.Start stores.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace JalviNo.Dinner.WCT3.ClientService.Helper
{
    public class DialogUtil
    {
        /// <summary>
        /// 界面线程（启动时设置）；接口调用在其他线程上，窗口要在界面线程打开
        /// </summary>
        public static SynchronizationContext UIContext;

        /// <summary>
        /// 接口调用打开窗口：已打开的同类窗口提到前面，否则新建
        /// </summary>
        public static void OpenFormFromAPICall(Type formType)
        {
            // Post returns before the form appears. UIContext must already be set, or this line
            // throws NullReferenceException.
            UIContext.Post(_ =>
            {
                // Matches the exact type and reuses an open instance. A new one needs a public
                // parameterless constructor, which each dialog opened here has.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == formType) ?? (Form)Activator.CreateInstance(formType);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Show();
                form.Activate();
            }, null);
        }
    }
}
