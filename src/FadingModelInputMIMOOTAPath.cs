using System.IO;
using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputMIMOOTAPath
    /// <summary>
    /// A fading model input MIMOOTA path
    /// </summary>
    public class FadingModelInputMIMOOTAPath
    {
        /// <summary>
        /// Enable for this path
        /// </summary>
        public bool PathEnable;
        /// <summary>
        /// Fading type
        /// </summary>
        public FadingType FadingType;
        /// <summary>
        /// Rayliegh generation method
        /// </summary>
        public RayleighGenerationMethod RayleighGenerationMethod;


        /// <summary>
        /// Delay, in sec
        /// </summary>
        public double Delay;
        /// <summary>
        /// Loss, in dB
        /// </summary>
        public double Loss;

        #region MobileWiMAX
        /// <summary>
        /// Vehicle speed, in km/h
        /// </summary>
        public double VehicleSpeed;
        #endregion

        /// <summary>
        /// Doppler frequency, in Hz
        /// </summary>
        public double DopplerFrequency;

        /// <summary>
        /// Average angle of arrival, in degrees
        /// </summary>
        public double AverageAoA;
        /// <summary>
        /// AoA of cluster (Path ), in degrees
        /// </summary>
        public double PathASofAoA;

        /// <summary>
        /// Average angle of depature, in degrees
        /// </summary>
        public double AverageAoD;
        /// <summary>
        /// AoD of cluster (Path ), in degrees
        /// </summary>
        public double PathASofAoD;

        /// <summary>
        /// The Cross Polarization Ratio
        /// </summary>
        public double XPR;

        /// <summary>
        /// DirectionofTravel
        /// </summary>
        public double DirectionofTravel;

        /// <summary>
        /// the Tx correlation coefficients
        /// </summary>
        public Complex[,] TxCorrelationCoefficients;

        /// <summary>
        /// NLOS Power Imbalance, in dB
        /// </summary>
        public double[] NLOSPowerImbalance;

    }
    #endregion
}
