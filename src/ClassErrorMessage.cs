namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// 信道模型内部函数库的错误描述类
    /// </summary>
    public class ClassErrorMessage
    {
    }
}
