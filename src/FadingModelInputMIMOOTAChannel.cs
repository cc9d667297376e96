namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputMIMOOTAChannel
    /// <summary>
    /// A fading model input MIMOOTA channel
    /// </summary>
    public class FadingModelInputMIMOOTAChannel
    {
        /// <summary>
        /// MIMOOTA multipath model
        /// </summary>
        public FadingModelInputMIMOOTAPath[] MIMOOTAPaths;

        /// <summary>
        /// Channel frequency
        /// </summary>
        public double Frequency;
    }
    #endregion
}
