using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputChannel
    /// <summary>
    /// A fading model input channel
    /// </summary>
    public class FadingModelInputChannel
    {
        /// <summary>
        /// Tx index
        /// </summary>
        public int FromTx;
        /// <summary>
        /// Rx index
        /// </summary>
        public int ToRx;
        /// <summary>
        /// Multipath model
        /// </summary>
        public FadingModelInputPath[] Paths;

        /// <summary>
        /// Channel frequency
        /// </summary>
        public double Frequency;
    }
    #endregion
}
