namespace EvmetorAlipay2Core
{
    /// <summary>
    /// 订单商品明细（支付宝、微信）；FaceRecognition 只把它们用作列表的元素类型
    /// </summary>
    public class goods_detail { }

    public class ali_goods_detail { }
}
