namespace ImprtCy.Dal
{
    /// <summary>
    /// 数据访问帮助类（调用处只创建，未使用其成员）
    /// </summary>
    public class DbHelper
    {
    }
}
