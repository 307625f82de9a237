// 替身：Emgu.CV（OpenCV 封装）的 Mat。FaceRecognition 只把它用作图像缓存字典的值类型，不调用其成员。
namespace Emgu.CV
{
    public class Mat { }
}
