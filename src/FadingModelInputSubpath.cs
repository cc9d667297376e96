using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputSubpath
    /// <summary>
    /// A fading model input subpath
    /// </summary>
    public class FadingModelInputSubpath
    {
        /// <summary>
        /// AoA of a subpath, in degrees
        /// </summary>
        public double AoA;
        /// <summary>
        /// AoD of a subpath, in degrees
        /// </summary>
        public double AoD;

        /// <summary>
        /// Phase of subpaths by TGn Spec
        /// </summary>
        public double SubpathASofAoA;
        /// <summary>
        /// Phase of subpaths by TGn Spec
        /// </summary>
        public double SubpathASofAoD;

        /// <summary>
        /// Power for a subpath, in dB
        /// </summary>
        public double SubpathPower;

        /// <summary>
        /// Control to include this subpath in final calculation
        /// </summary>
        public bool Included;
    }
    #endregion
}
