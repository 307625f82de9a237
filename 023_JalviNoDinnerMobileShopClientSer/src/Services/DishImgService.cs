/*
 * Serves dish pictures from a configured folder, or from a default folder under the application
 * base when none is set. A picture is returned either as an HTTP response wrapping an open file
 * stream or as a raw byte array. Both methods share one static lock and wait up to ten seconds for
 * it. Each builds the file name from the dish number, rejects names that resolve outside the
 * folder, and turns a miss into a 404 response or a null result. A lock timeout skips the body and
 * ends in the fallback after the finally block.
 */
using JalviNo.Dinner.MobileShop.ClientService;
using JalviNo.Dinner.MobileShop.ClientService.Logger;
using JalviNo.Dinner.MobileShop.ClientService.Util;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace JalviNo.Dinner.MobileShop.ClientService.Services
{
    public class DishImgService
    {
        /// <summary>
        /// Static, so both lookup methods and all concurrent requests contend for the same lock.
        /// </summary>
        static object _lockObj = new object();

        /// <summary>
        /// Returns whether fileName, once fully resolved, lies under folderPath.
        /// </summary>
        private static bool IsInsideFolder(string folderPath, string fileName)
        {
            // The single trailing separator makes the prefix test match whole folder names. With
            // folder C:\img, a file in C:\img2 does not start with C:\img\ and is rejected.
            string root = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullName = Path.GetFullPath(fileName);
            // Example: dishNo ..\x gives C:\img\..\x.jpg, which resolves to C:\x.jpg and fails the
            // check. The comparison ignores case.
            return fullName.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public static HttpResponseMessage GetDishImageByNo(string uuid, string dishNo)
        {
            bool isLock = false;
            try
            {
                // Waits at most 10,000 ms. isLock records whether the lock was taken, so the
                // finally block only exits a monitor this call holds.
                System.Threading.Monitor.TryEnter(_lockObj, 10000, ref isLock);
                ClientLogger.Info("【#0】平板图片下载---加锁");
                if (isLock)
                {
                    HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
                    string folderPath = GlobalSettings.PadDishImageDirectory;
                    if (string.IsNullOrWhiteSpace(folderPath))
                    {
                        ClientLogger.Info("【#1】平板图片下载：服务端未设置平板图片路径");
                        //服务端未设置菜品图片
                        folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "菜品图片");
                        ClientLogger.Info($"【#2】平板图片下载, 默认路径：{folderPath}");
                    }
                    ClientLogger.Info($"【#3】平板图片下载图片路径：{folderPath}");
                    if (!Directory.Exists(folderPath))
                    {
                        ClientLogger.Info("【#4】平板图片下载图片目录不存在");
                        response.StatusCode = HttpStatusCode.NotFound;
                        response.Content = new StringContent("找不到图片下载目录", Encoding.UTF8, "application/json");
                        return response;
                    }

                    string fileName = Path.Combine(folderPath, $"{dishNo}.jpg");
                    ClientLogger.Info($"【#5】平板图片下载图片路径：{fileName}");
                    // Only the .jpg candidate is checked. The .png and .gif names below differ
                    // from it only in extension, so they resolve into the same folder.
                    if (!IsInsideFolder(folderPath, fileName))
                    {
                        ClientLogger.Info("【#6】对应品项图片不存在");
                        response.StatusCode = HttpStatusCode.NotFound;
                        response.Content = new StringContent("找不到品项图片", Encoding.UTF8, "application/json");
                        return response;
                    }
                    // Lookup order is .jpg, then .png, then .gif, and the first file that exists
                    // is used.
                    if (!File.Exists(fileName))
                    {
                        //check png
                        fileName = Path.Combine(folderPath, $"{dishNo}.png");
                        if (!File.Exists(fileName))
                        {
                            //check gif
                            fileName = Path.Combine(folderPath, $"{dishNo}.gif");
                            if (!File.Exists(fileName))
                            {
                                ClientLogger.Info("【#6】对应品项图片不存在");
                                response.StatusCode = HttpStatusCode.NotFound;
                                response.Content = new StringContent("找不到品项图片", Encoding.UTF8, "application/json");
                                return response;
                            }
                        }
                    }

                    // The stream stays open after return. The StreamContent owns it and disposes
                    // it with the content, after the lock has already been released in finally.
                    FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    response.StatusCode = HttpStatusCode.OK;
                    response.Content = new StreamContent(stream);
                    response.Content.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
                    return response;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Info($"【#8】图片下载时发生异常：{ex.Message}");
                HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.InternalServerError);
                response.Content = new StringContent(ex.Message, Encoding.UTF8, "application/json");
                return response;
            }
            finally
            {
                // Runs on every path, including the early returns, so the lock is free before the
                // caller reads the image.
                if (isLock)
                {
                    System.Threading.Monitor.Exit(_lockObj);
                }
                ClientLogger.Info("【#100】平板图片下载---解锁");
            }
            //出问题
            ClientLogger.Info("【#999】平板图片下载---需详查");
            // Reached only when TryEnter timed out, because every path inside the locked block
            // returns or throws.
            HttpResponseMessage resp =
                new HttpResponseMessage(HttpStatusCode.InternalServerError);
            resp.Content = new StringContent("获取图片失败", Encoding.UTF8, "application/json");
            return resp;
        }

        /// <summary>
        /// Same lookup as GetDishImageByNo but for a .png file only. It returns the file's bytes,
        /// or null for a missing folder, a rejected or missing file, an exception or a lock
        /// timeout.
        /// </summary>
        public static byte[] GetDishImageBytesArrByNo(string uuid, string dishNo)
        {
            bool isLock = false;
            try
            {
                System.Threading.Monitor.TryEnter(_lockObj, 10000, ref isLock);
                ClientLogger.Info("【#0】平板图片下载---加锁");
                if (isLock)
                {
                    string folderPath = GlobalSettings.PadDishImageDirectory;
                    if (string.IsNullOrWhiteSpace(folderPath))
                    {
                        ClientLogger.Info("【#1】平板图片下载：服务端未设置平板图片路径");
                        //服务端未设置菜品图片
                        folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "菜品图片");
                        ClientLogger.Info($"【#2】平板图片下载, 默认路径：{folderPath}");
                    }
                    ClientLogger.Info($"【#3】平板图片下载图片路径：{folderPath}");
                    if (!Directory.Exists(folderPath))
                    {
                        ClientLogger.Info("【#4】平板图片下载图片目录不存在");

                        return null;
                    }

                    string fileName = Path.Combine(folderPath, $"{dishNo}.png");
                    ClientLogger.Info($"【#5】平板图片下载图片路径：{fileName}");
                    if (!IsInsideFolder(folderPath, fileName))
                    {
                        ClientLogger.Info("【#6】对应品项图片不存在");
                        return null;
                    }
                    if (!File.Exists(fileName))
                    {
                        ClientLogger.Info("【#6】对应品项图片不存在");
                        return null;
                    }

                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // The array is sized from the file length and filled by a single Read
                        // before the stream is disposed.
                        byte[] bits = new byte[(int)stream.Length];
                        stream.Read(bits, 0, bits.Length);

                        return bits;
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Info($"【#8】图片下载时发生异常：{ex.Message}");

                return null;
            }
            finally
            {
                if (isLock)
                {
                    System.Threading.Monitor.Exit(_lockObj);
                }
                ClientLogger.Info("【#100】平板图片下载---解锁");
            }
            //出问题
            ClientLogger.Info("【#999】平板图片下载---需详查");
            return null;
        }
    }
}
