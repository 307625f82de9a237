/*
 * Writes an Internet shortcut file on the current user's desktop.
 */
using System;
using System.IO;
using System.Text;

namespace JALVINO.Screen.Install.InsHelper
{
    public static class ShortcutHelper
    {
        /// <summary>
        /// 在桌面生成 name.url 网址快捷方式
        /// </summary>
        public static void CreateInternetShortcutOnDeshtop(string name, string url, string path)
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // CreateDirectory does nothing if the folder exists. WriteAllText overwrites an
            // existing name.url, and Encoding.Default writes it in the system code page.
            Directory.CreateDirectory(desktop);
            File.WriteAllText(Path.Combine(desktop, name + ".url"),
                "[InternetShortcut]\r\nURL=" + url + "\r\nWorkingDirectory=" + path + "\r\n", Encoding.Default);
        }
    }
}
