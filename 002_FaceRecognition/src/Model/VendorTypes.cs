// 人脸分析厂商 SDK 的数据类型：本库只把它们用作属性类型，不读写其成员。
namespace FaceRecognition.Model.ReadSense
{
    /// <summary>
    /// Declares no members, so it carries no data in this library.
    /// </summary>
    public class SignInData { }

    public class FaceSettingData { }
}

namespace FaceRecognition.Model.Reconova
{
    public class RnTokenData { }
}
