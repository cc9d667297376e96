using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelOutputChannel
    /// <summary>
    /// A fading model output channel
    /// </summary>
    public class FadingModelOutputChannel
    {
        /// <summary>
        /// Channel mode
        /// </summary>
        public ChannelMode Mode;
        /// <summary>
        /// Fading model path
        /// </summary>
        public FadingModelOutputPath[] Paths;

        /// <summary>
        /// Channel Power Gain
        /// </summary>
        public double ChannelPowerGain;

        /// <summary>
        /// From Tx
        /// </summary>
        public int FromTx;

        /// <summary>
        /// To Rx
        /// </summary>
        public int ToRx;
    }
    #endregion
}
