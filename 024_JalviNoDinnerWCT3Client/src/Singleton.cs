/*
 * Caches Windows Forms so repeated requests reuse one live window: Singleton<T> holds one form per
 * form type and Singleton holds one OnlineView per OnlineViewType. Both probe the Handle property
 * to detect disposed forms and replace them with fresh instances; Singleton.Dispose disposes every
 * cached OnlineView but keeps the dictionary entries, so the next GetOnlineView call rebuilds them
 * through that probe.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JalviNo.Dinner.WCT3.Client.CallDialogs;

namespace JalviNo.Dinner.WCT3.Client
{
    public class Singleton<T> where T : Form, new()
    {
        private static T singleton { get; set; }
        static Singleton()
        {
        }

        public static T Get()
        {

            if (singleton == null)
                singleton = new T();
            try
            {
                // Reading Handle on a disposed form throws ObjectDisposedException; any exception
                // here leads to a new instance replacing the cached one.
                var handle = singleton.Handle;
            }
            catch (ObjectDisposedException ex)
            {
                singleton = new T();
            }
            catch (Exception ex)
            {
                singleton = new T();
            }
            return singleton;
        }
    }

    public class Singleton
    {
        /// <summary>
        /// Created lazily on the first GetOnlineView call; until then it is null, which Dispose
        /// treats as nothing to do.
        /// </summary>
        private static Dictionary<OnlineViewType, OnlineView> onlineViews { get; set; }

        public static OnlineView GetOnlineView(OnlineViewType onlineViewType)
        {
            if (onlineViews == null)
                onlineViews = new Dictionary<OnlineViewType, OnlineView>();

            if (!onlineViews.ContainsKey(onlineViewType))
            {
                var newOnlineView = new OnlineView(onlineViewType);
                onlineViews.Add(onlineViewType, newOnlineView);
                return newOnlineView;
            }
            else
            {
                //检查已保存的窗口是否disposed，如果是，重新初始化改窗口
                OnlineView onlineView = onlineViews[onlineViewType];
                try
                {
                    // Same probe as Singleton<T>.Get: any exception, disposed or otherwise,
                    // replaces the stored view.
                    var handle = onlineView.Handle;
                }
                catch (ObjectDisposedException ex)
                {
                    onlineView = new OnlineView(onlineViewType);
                    onlineViews[onlineViewType] = onlineView;
                }
                catch (Exception ex)
                {
                    onlineView = new OnlineView(onlineViewType);
                    onlineViews[onlineViewType] = onlineView;
                }
            }

            return onlineViews[onlineViewType];
        }

        public static void Dispose()
        {
            try
            {
                if (onlineViews == null)
                    return;
                // Each view is disposed in its own try, so one failure does not stop the rest from
                // being disposed.
                foreach (var item in onlineViews)
                {
                    if (item.Value != null)
                    {
                        try
                        {
                            item.Value.Dispose();
                        }
                        catch(Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
