namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// 信道模型的输出块
    /// </summary>
    /// <remarks>实际上是指模型给出的输出的数据单元</remarks>
    public class FadingModelOutputBlock
    {
        /// <summary>
        /// 信道模型输出结果块的输出单元（每一个元素中有按矩阵（或者向量）的情况排列的链路单元）
        /// </summary>
        public FadingModelOutputEmulator[] ChannelEmulators;
    }
    /// <summary>
    /// 信道的输出数据结构的内部类
    /// </summary>
    public class ClassInnerOutputParaInterface : FadingModelOutputBlock
    {
    }
}
