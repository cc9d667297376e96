namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// 信道模型的输入块
    /// </summary>
    public class FadingModelInputBlock
    {
        /// <summary>
        /// 信道模氏输入块的输入符合参数
        /// </summary>
        /// <remarks>一个输出（发射）天线对应一个这样的结构</remarks>
        public FadingModelInputEmulator[] Emulators;
        /// <summary>
        /// 信道模氏输入块的输入符合参数扩展
        /// </summary>
        /// <remarks>每一个输出（发射）天线对应一个这样的结构</remarks>
        public FadingModelInputMIMOOTAEmulator[] MIMOOTAEmulators;
    }
    /// <summary>
    /// 信道模型的输入块的内部类
    /// </summary>
    public class ClassInnerInputParaInterface : FadingModelInputBlock
    {
    }
}
