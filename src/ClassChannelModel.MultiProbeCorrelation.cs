/*
 * Computes per-path power-imbalance and correlation data for a MIMO fading emulator.
 * UncorrelatedLOSPowerImbalanceCalculation handles the case where exactly one link end is
 * Uncorrelated. For the active fading model family, it briefly switches that end's pattern on
 * InputEmulator_Copy to OmniDirectional, hands the work to LOSPowerImbalanceCalculation, and then
 * switches it back. In every other case it returns unit imbalance.
 * MultiProbeCorrelationCalculation builds, for each path, a Hermitian correlation matrix over
 * every (antenna, probe) pair and reads the NLOS imbalance off its diagonal. Both methods write
 * into objects the caller can see: the antenna configuration of InputEmulator_Copy, and each
 * path's AverageAoD (restored at the end) and TxCorrelationCoefficients (kept).
 */
using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    public partial class ClassChannelModel
    {
        /// <summary>
        /// Returns a [path, Rx*Tx] matrix of LOS power imbalance and, through PhaseShift, a [path,
        /// Rx, Tx] phase array. When exactly one end of the link is Uncorrelated, both results come
        /// from LOSPowerImbalanceCalculation run with that end set to OmniDirectional. When both
        /// ends or neither end are Uncorrelated, the result is all ones and PhaseShift is all
        /// zeros.
        /// </summary>
        public double[,] UncorrelatedLOSPowerImbalanceCalculation(FadingModelInputEmulator InputEmulator, out double[,,] PhaseShift)
        {
            // Channels is indexed [Rx, Tx], so dimension 1 gives the transmitter count and
            // dimension 0 the receiver count. The path count is read from Channels[0, 0] alone, so
            // every channel is taken to have that many paths.
            int	NumberofTx = InputEmulator.Channels.GetLength(1);
            int NumberofRx = InputEmulator.Channels.GetLength(0);
            int NumberofPath = InputEmulator.Channels[0, 0].Paths.Length;

            double[,] LOSPowerImbalance = new double[NumberofPath, NumberofRx * NumberofTx];
            // Stays all zeros unless the inner calculation below replaces it with its phases.
            PhaseShift = new double[NumberofPath, NumberofRx, NumberofTx];

            // After the next assignment _InputEmulator refers to the caller's object, and the new
            // instance is dropped. The inner calls therefore run on InputEmulator itself.
            FadingModelInputEmulator _InputEmulator = new FadingModelInputEmulator();
            _InputEmulator = InputEmulator;

            // The model is read from InputEmulator_Copy, while every branch condition below reads
            // the patterns from InputEmulator. The pattern writes go to InputEmulator_Copy.
            switch (InputEmulator_Copy.Model)
            {
                case ChannelFadingModel.LTE:
                    // Tx Uncorrelated with Rx correlated: only the Tx side is switched for the
                    // inner calculation.
                    if (InputEmulator.AntennaConfiguration.LteTxAntennaPattern == LteAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.LteRxAntennaPattern != LteAntennaPattern.Uncorrelated)
                    {
                        // There is no try/finally, so if the call below throws, the pattern stays
                        // OmniDirectional.
                        InputEmulator_Copy.AntennaConfiguration.LteTxAntennaPattern = LteAntennaPattern.OmniDirectional;
                        // Both LOSPowerImbalance and PhaseShift are replaced by the arrays the
                        // callee produces, not filled in place.
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        // Puts back the Uncorrelated pattern, so the switch to OmniDirectional
                        // lasts only for the call above.
                        InputEmulator_Copy.AntennaConfiguration.LteTxAntennaPattern = LteAntennaPattern.Uncorrelated;
                    }
                    else if (InputEmulator.AntennaConfiguration.LteTxAntennaPattern != LteAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.LteRxAntennaPattern == LteAntennaPattern.Uncorrelated)
                    {
                        // Mirror case: Rx is the Uncorrelated end, so Rx is the side made
                        // OmniDirectional for the call.
                        InputEmulator_Copy.AntennaConfiguration.LteRxAntennaPattern = LteAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.LteRxAntennaPattern = LteAntennaPattern.Uncorrelated;
                    }
                    else
                    {
                        // Both ends Uncorrelated, or neither, gives unit imbalance for every path
                        // and Tx/Rx pair. For example, 3 paths with 2 Tx and 2 Rx give a 3x4
                        // matrix of 1.0.
                        for (int i = 0; i < NumberofPath; i++)
                        {
                            for (int j = 0; j < NumberofTx * NumberofRx; j++)
                            {
                                LOSPowerImbalance[i, j] = 1.0D;
                            }
                        }
                    }
                    break;
                // TGn uses the same exactly-one-end-Uncorrelated test and temporary
                // OmniDirectional swap, on its own pattern fields.
                case ChannelFadingModel.TGn:
                    if (InputEmulator.AntennaConfiguration.TgnTxAntennaPattern == TgnAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.TgnRxAntennaPattern != TgnAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.TgnTxAntennaPattern = TgnAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.TgnTxAntennaPattern = TgnAntennaPattern.Uncorrelated;
                    }
                    else if (InputEmulator.AntennaConfiguration.TgnTxAntennaPattern != TgnAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.TgnRxAntennaPattern == TgnAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.TgnRxAntennaPattern = TgnAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.TgnRxAntennaPattern = TgnAntennaPattern.Uncorrelated;
                    }
                    else
                    {
                        for (int i = 0; i < NumberofPath; i++)
                        {
                            for (int j = 0; j < NumberofTx * NumberofRx; j++)
                            {
                                LOSPowerImbalance[i, j] = 1.0D;
                            }
                        }
                    }
                    break;
                // MobileWiMax follows the same swap-call-restore sequence on its own pattern
                // fields.
                case ChannelFadingModel.MobileWiMax:
                    if (InputEmulator.AntennaConfiguration.MobileWiMaxTxAntennaPattern == MobileWiMaxAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.MobileWiMaxRxAntennaPattern != MobileWiMaxAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.MobileWiMaxTxAntennaPattern = MobileWiMaxAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.MobileWiMaxTxAntennaPattern = MobileWiMaxAntennaPattern.Uncorrelated;
                    }
                    else if (InputEmulator.AntennaConfiguration.MobileWiMaxTxAntennaPattern != MobileWiMaxAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.MobileWiMaxRxAntennaPattern == MobileWiMaxAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.MobileWiMaxRxAntennaPattern = MobileWiMaxAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.MobileWiMaxRxAntennaPattern = MobileWiMaxAntennaPattern.Uncorrelated;
                    }
                    else
                    {
                        for (int i = 0; i < NumberofPath; i++)
                        {
                            for (int j = 0; j < NumberofTx * NumberofRx; j++)
                            {
                                LOSPowerImbalance[i, j] = 1.0D;
                            }
                        }
                    }
                    break;
                // The None model also follows the swap-call-restore sequence, with
                // NoneAntennaPattern fields.
                case ChannelFadingModel.None:
                    if (InputEmulator.AntennaConfiguration.NoneTxAntennaPattern == NoneAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.NoneRxAntennaPattern != NoneAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.NoneTxAntennaPattern = NoneAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.NoneTxAntennaPattern = NoneAntennaPattern.Uncorrelated;
                    }
                    else if (InputEmulator.AntennaConfiguration.NoneTxAntennaPattern != NoneAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.NoneRxAntennaPattern == NoneAntennaPattern.Uncorrelated)
                    {
                        InputEmulator_Copy.AntennaConfiguration.NoneRxAntennaPattern = NoneAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.NoneRxAntennaPattern = NoneAntennaPattern.Uncorrelated;
                    }
                    else
                    {
                        for (int i = 0; i < NumberofPath; i++)
                        {
                            for (int j = 0; j < NumberofTx * NumberofRx; j++)
                            {
                                LOSPowerImbalance[i, j] = 1.0D;
                            }
                        }
                    }
                    break;
                // DVB adds one step before the swap: it moves the Uncorrelated end's antennas to
                // the origin.
                case ChannelFadingModel.DVB:
                    if (InputEmulator.AntennaConfiguration.DvbTxAntennaPattern == DvbAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.DvbRxAntennaPattern != DvbAntennaPattern.Uncorrelated)
                    {
                        // Sets every Tx antenna position on InputEmulator_Copy to (0, 0). The loop
                        // bound comes from InputEmulator.Channels. Unlike the pattern, these
                        // coordinates are not written back after the call.
                        for (int j = 0; j < NumberofTx; j++)
                        {
                            InputEmulator_Copy.AntennaConfiguration.TxAntennas[j].XCoordinate = 0.0D;
                            InputEmulator_Copy.AntennaConfiguration.TxAntennas[j].YCoordinate = 0.0D;
                        }
                        InputEmulator_Copy.AntennaConfiguration.DvbTxAntennaPattern = DvbAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.DvbTxAntennaPattern = DvbAntennaPattern.Uncorrelated;
                    }
                    else if (InputEmulator.AntennaConfiguration.DvbTxAntennaPattern != DvbAntennaPattern.Uncorrelated
                        && InputEmulator.AntennaConfiguration.DvbRxAntennaPattern == DvbAntennaPattern.Uncorrelated)
                    {
                        // Rx counterpart: every Rx antenna position on InputEmulator_Copy goes to
                        // the origin and is not restored.
                        for (int i = 0; i < NumberofRx; i++)
                        {
                            InputEmulator_Copy.AntennaConfiguration.RxAntennas[i].XCoordinate = 0.0D;
                            InputEmulator_Copy.AntennaConfiguration.RxAntennas[i].YCoordinate = 0.0D;
                        }
                        InputEmulator_Copy.AntennaConfiguration.DvbRxAntennaPattern = DvbAntennaPattern.OmniDirectional;
                        LOSPowerImbalance = LOSPowerImbalanceCalculation(_InputEmulator, out PhaseShift);
                        InputEmulator_Copy.AntennaConfiguration.DvbRxAntennaPattern = DvbAntennaPattern.Uncorrelated;
                    }
                    else
                    {
                        for (int i = 0; i < NumberofPath; i++)
                        {
                            for (int j = 0; j < NumberofTx * NumberofRx; j++)
                            {
                                LOSPowerImbalance[i, j] = 1.0D;
                            }
                        }
                    }
                    break;
                // An unknown model only prints a message. The returned matrix stays all zeros, not
                // ones, and PhaseShift stays all zeros.
                default:
                    System.Console.WriteLine("Wrong Channel Fading Model!");
                    break;
            }

            return LOSPowerImbalance;
        }

        /// <summary>
        /// Returns, for each path, a square matrix of side NumberofTx*NumberofProbeAntenna. Row and
        /// column index k stands for antenna k / NumberofProbeAntenna and probe k %
        /// NumberofProbeAntenna. The magnitudes of each matrix's diagonal go out in
        /// NLOSPowerImbalance. Changes to the input: with FromCustomAntennaSetup and a correlated
        /// pattern, each path's TxCorrelationCoefficients are overwritten, the probe-pattern step
        /// of AntennaPatternIntervalAngle is clamped, and AverageAoD is shifted during the call.
        /// </summary>
        public Complex[][,] MultiProbeCorrelationCalculation(FadingModelInputMIMOOTAEmulator InputEmulator, out double[,] NLOSPowerImbalance)
        {
            // The Tx count is used as the antenna count on the device side of every matrix built
            // here.
            int		            NumberofAntenna = InputEmulator.NumberofTx;
            int                 NumberofProbeAntenna = InputEmulator.MultipleProbeAntennaConfiguration.NumberofProbeAntenna;
            int                 NumberofPath = InputEmulator.MIMOOTAChannel.MIMOOTAPaths.Length;
            int                 p;
            double              phir;
            double              phi, phil;
            double              tmp;
            double              tmp1, tmp2, tmp3;
            double              Re;
            double              XPR;

            // Expresses each path's mean AoD relative to the rotated Tx array. The step at the end
            // of the method adds the same angle back, so the two steps must stay paired. If the
            // method throws in between, the paths stay shifted.
            if (InputEmulator.TxCorrelationSource == CorrelationSource.FromCustomAntennaSetup)
            {
                for (p = 0; p < NumberofPath; p++)
                {
                    InputEmulator.MIMOOTAChannel.MIMOOTAPaths[p].AverageAoD -= InputEmulator.MultipleProbeAntennaConfiguration.TxAntennaRotationAngle;
                }
            }
                
            // The sign-flipped XPR of path 0 is used for every path. An empty path array makes
            // this line throw.
            XPR = -InputEmulator.MIMOOTAChannel.MIMOOTAPaths[0].XPR;
            PowerAngularSpectrum Tx_PAS = InputEmulator.PASTx;

            double    Fap         = 1.0;
		    double    Fan         = 1.0;
		    // Both linear ratios start from the same value x = 10^(XPR/10). Fap and Fan become
		    // 1/(1+x), and the XPR terms become x/(1+x), so each pair sums to 1. Example: a path
		    // XPR of 8 dB gives XPR = -8 and x ≈ 0.158, so Fap ≈ 0.863 and XPR_BaseStation ≈
		    // 0.137.
		    double    XPR_Receiver = System.Math.Pow(10.0, XPR / 10.0);
            double    XPR_BaseStation = System.Math.Pow(10.0, XPR / 10.0);

            Fap = 1.0 / (1.0 + XPR_BaseStation);    
		    Fan = 1.0 / (1.0 + XPR_Receiver);
		    XPR_Receiver = XPR_Receiver / (1.0 + XPR_Receiver); 
            XPR_BaseStation = XPR_BaseStation / (1.0 + XPR_BaseStation);

            // Per-path matrices: LocalCorrelationMatrix is the full antenna×probe result. The
            // Spatial matrix is the antenna-only starting point, P and Q are the antenna
            // correlations seen by vertical and other probes, and Polar is probe×probe.
            Complex[][,]  LocalCorrelationMatrix = new Complex[NumberofPath][,];

            Complex[][,]  LocalSpatialCorrelationMatrix = new Complex[NumberofPath][,];
            Complex[][,]  LocalSpatialPCorrelationMatrix = new Complex[NumberofPath][,];
            Complex[][,]  LocalSpatialQCorrelationMatrix = new Complex[NumberofPath][,];
            Complex[][,]  LocalPolarCorrelationMatrix = new Complex[NumberofPath][,];
            for (p = 0; p < NumberofPath; p++)
            {
                LocalCorrelationMatrix[p] = new Complex[NumberofAntenna * NumberofProbeAntenna, NumberofAntenna * NumberofProbeAntenna];
                LocalSpatialCorrelationMatrix[p] = new Complex[NumberofAntenna, NumberofAntenna];
                LocalSpatialPCorrelationMatrix[p] = new Complex[NumberofAntenna, NumberofAntenna];
                LocalSpatialQCorrelationMatrix[p] = new Complex[NumberofAntenna, NumberofAntenna];
                LocalPolarCorrelationMatrix[p] = new Complex[NumberofProbeAntenna, NumberofProbeAntenna];
            }

            // Starts from the identity for every matrix except P and Q, which start at zero.
            for (p = 0; p < NumberofPath; p++)
            {
                for (int i = 0; i < NumberofAntenna * NumberofProbeAntenna; i++)
                {
                    for (int j = 0; j < NumberofAntenna * NumberofProbeAntenna; j++)
                    {
                        LocalCorrelationMatrix[p][i, j] = new Complex(0.0, 0.0);
                        if (i == j)
                        {
                            LocalCorrelationMatrix[p][i, j] = new Complex(1.0, 0);
                        }
                    }
                }
                for (int i = 0; i < NumberofAntenna; i++)
                {
                    for (int j = 0; j < NumberofAntenna; j++)
                    {
                        LocalSpatialCorrelationMatrix[p][i, j] = new Complex(0.0, 0.0);
                        LocalSpatialPCorrelationMatrix[p][i, j] = new Complex(0.0, 0.0);
                        LocalSpatialQCorrelationMatrix[p][i, j] = new Complex(0.0, 0.0);

                        if (i == j)
                        {
                            LocalSpatialCorrelationMatrix[p][i, j] = new Complex(1.0, 0);
                        }
                    }
                }

                // With CustomCorrelationMatrix, the spatial part comes straight from each path's
                // stored coefficients instead of the identity.
                if(InputEmulator.TxCorrelationSource == CorrelationSource.CustomCorrelationMatrix)
                {
                    for (int i = 0; i < NumberofAntenna; i++)
                    {
                        for (int j = 0; j < NumberofAntenna; j++)
                        {
                            LocalSpatialCorrelationMatrix[p][i, j] = InputEmulator.MIMOOTAChannel.MIMOOTAPaths[p].TxCorrelationCoefficients[i, j];
                        }
                    }
                }
                
                // The probe-to-probe part is always the identity here.
                for (int i = 0; i < NumberofProbeAntenna; i++)
                {
                    for (int j = 0; j < NumberofProbeAntenna; j++)
                    {
                        LocalPolarCorrelationMatrix[p][i, j] = new Complex(0.0, 0.0);
                        if (i == j)
                        {
                            LocalPolarCorrelationMatrix[p][i, j] = new Complex(1.0, 0);
                        }
                    }
                }
                // Replaces the identity set a few lines above with the Kronecker product of the
                // spatial and polar matrices. This is the final result unless the antenna-setup
                // branch below overwrites it.
                LocalCorrelationMatrix[p] = KroneckerProduct(LocalSpatialCorrelationMatrix[p], LocalPolarCorrelationMatrix[p]);
            }

            int	        InputPatternInterval;
            double[]  AntennaAngle;

            Complex[,,]   TxAntennaTemplate;
            Complex[,,]   RxAntennaTemplate;
            int         i1, i2, j1, j2, k1, k2, k3, l1, l2, m, m1, m2, d2;
                            
            // Correlation is derived from antenna geometry and patterns only for
            // FromCustomAntennaSetup with a Tx pattern other than Uncorrelated. In every other
            // case the Kronecker result above is returned unchanged.
            if(InputEmulator.TxCorrelationSource == CorrelationSource.FromCustomAntennaSetup
                && InputEmulator.MultipleProbeAntennaConfiguration.MIMOOTATxAntennaPattern != MIMOOTAAntennaPattern.Uncorrelated)
            {
                int i, j;
                MIMOOTAAntennaPattern	TxAntennaPattern = InputEmulator.MultipleProbeAntennaConfiguration.MIMOOTATxAntennaPattern;
                // Clamps the sampling step to between 1 and 5 degrees and writes it back into the
                // caller's configuration.
                InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle = System.Math.Min(InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle, 5);
                InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle = System.Math.Max(InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle, 1);

                // Number of angle samples over a full turn. A step of 5 gives 72 samples and a
                // step of 1 gives 360. Every step from 1 to 5 divides 360 exactly.
                InputPatternInterval = 360 / InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle;

                MIMOOTAAntennaPattern FlagAntennaPattern = TxAntennaPattern;
                switch (FlagAntennaPattern)
                {
                    case MIMOOTAAntennaPattern.OmniDirectional:
                        AntennaAngle = new double[InputPatternInterval];
                        for (i = 0; i < InputPatternInterval; i++)
                        {
                            // The sample grid runs from -180 up to 180 - step degrees. For a step
                            // of 5 that is -180, -175, …, 175.
                            AntennaAngle[i] = -180 + i * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle;
                        }
                        // Templates are indexed [antenna, angle sample, component]. Component 0 is
                        // scaled by cos and component 1 by sin of the antenna's polarization angle
                        // in degrees. The Rx template is the complex conjugate of the Tx template.
                        TxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        RxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        for (i = 0; i < NumberofAntenna; i++)
                        {
                            for (j = 0; j < InputPatternInterval; j++)
                            {
                                // Omnidirectional: gain 1 at every angle, so only polarization
                                // shapes the two components.
                                TxAntennaTemplate[i, j, 0] = new Complex(Math.Cos(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 0] = Complex.conj(TxAntennaTemplate[i, j, 0]);
                                TxAntennaTemplate[i, j, 1] = new Complex(Math.Sin(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 1] = Complex.conj(TxAntennaTemplate[i, j, 1]);
                            }
                        }
                        break;
                    case MIMOOTAAntennaPattern.ThreeSectorAntenna:
                        AntennaAngle = new double[InputPatternInterval];
                        for (i = 0; i < InputPatternInterval; i++)
                        {
                            AntennaAngle[i] = -180 + i * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle;
                        }
                        TxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        RxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        for (i = 0; i < NumberofAntenna; i++)
                        {
                            for (j = 0; j < InputPatternInterval; j++)
                            {
                                // Sector patterns multiply both polarization components by the
                                // same angle-dependent gain.
                                tmp = ThreeSectorAntennaGain(AntennaAngle[j]);

                                TxAntennaTemplate[i, j, 0] = new Complex(tmp * Math.Cos(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 0] = Complex.conj(TxAntennaTemplate[i, j, 0]);
                                TxAntennaTemplate[i, j, 1] = new Complex(tmp * Math.Sin(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 1] = Complex.conj(TxAntennaTemplate[i, j, 1]);
                            }
                        }
                        break;
                    case MIMOOTAAntennaPattern.SixSectorAntenna:
                        AntennaAngle = new double[InputPatternInterval];
                        for (i = 0; i < InputPatternInterval; i++)
                        {
                            AntennaAngle[i] = -180 + i * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle;
                        }
                        TxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        RxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        for (i = 0; i < NumberofAntenna; i++)
                        {
                            for (j = 0; j < InputPatternInterval; j++)
                            {
                                tmp = SixSectorAntennaGain(AntennaAngle[j]);

                                TxAntennaTemplate[i, j, 0] = new Complex(tmp * Math.Cos(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 0] = Complex.conj(TxAntennaTemplate[i, j, 0]);
                                TxAntennaTemplate[i, j, 1] = new Complex(tmp * Math.Sin(InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].Polarization / 180 * Math.PI), 0);
                                RxAntennaTemplate[i, j, 1] = Complex.conj(TxAntennaTemplate[i, j, 1]);
                            }
                        }
                        break;
                    case MIMOOTAAntennaPattern.UserDefine:
                        // Same sample count as computed above; the grid here is written in a
                        // different form but gives the same angles.
                        InputPatternInterval = 360 / InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle;
                        AntennaAngle = new double[InputPatternInterval];
                        for (i = 0; i < InputPatternInterval; i++)
                        {
                            AntennaAngle[i] = i * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle - 180;
                        }
                        TxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        RxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        for (i = 0; i < NumberofAntenna; i++)
                        {
                            for (j = 0; j < InputPatternInterval; j++)
                            {
                                // The user pattern is read at row j*step, so for a step of 5,
                                // sample j = 3 reads row 15. Component 0 and component 1 come from
                                // columns 0 and 1.
                                TxAntennaTemplate[i, j, 0] = InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].InputPattern[j * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle, 0];
                                RxAntennaTemplate[i, j, 0] = Complex.conj(TxAntennaTemplate[i, j, 0]);
                                TxAntennaTemplate[i, j, 1] = InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[i].InputPattern[j * InputEmulator.MultipleProbeAntennaConfiguration.AntennaPatternIntervalAngle, 1];
                                RxAntennaTemplate[i, j, 1] = Complex.conj(TxAntennaTemplate[i, j, 1]);
                            }
                        }
                        break;
                    default:
                        // Any other pattern gets zero templates and an all-zero angle grid, so
                        // every correlation computed below is zero.
                        AntennaAngle = new double[InputPatternInterval];
                        TxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        RxAntennaTemplate = new Complex[NumberofAntenna, InputPatternInterval, 2];
                        break;
                }

                // For each path, the weight of each angle sample in its angular power spectrum,
                // normalized to sum to 1.
                double[][] ProbeAngleTable = new double[NumberofPath][];
                for (p = 0; p < NumberofPath; p++)
                {
                    // The mean AoD is converted to radians, but PathASofAoD is passed to PASCal as
                    // stored.
                    phir = InputEmulator.MIMOOTAChannel.MIMOOTAPaths[p].AverageAoD * Math.PI / 180;
                    phil = InputEmulator.MIMOOTAChannel.MIMOOTAPaths[p].PathASofAoD;
                    ProbeAngleTable[p] = new double[InputPatternInterval];
                    // Being an out argument, this replaces the array allocated on the line above.
                    PASCal(out ProbeAngleTable[p], phil, phir, Tx_PAS, AntennaAngle, InputPatternInterval);

                    // Divides by the total so the weighted sums below average over angles. A table
                    // summing to zero would produce NaN or infinite weights.
                    tmp = 0.0;
                    for (i = 0; i < InputPatternInterval; i++)
                    {
                        tmp += ProbeAngleTable[p][i];
                    }
                    for (i = 0; i < InputPatternInterval; i++)
                    {
                        ProbeAngleTable[p][i] /= tmp;
                    }
                }

                Complex CR_Re = new Complex(0.0, 0.0);
                Complex CR_Im = new Complex(0.0, 0.0);
                Complex CT_Re = new Complex(0.0, 0.0);
                Complex CT_Im = new Complex(0.0, 0.0);
                Complex[] CorrelationRe = new Complex[NumberofPath];
                Complex[] CorrelationIm = new Complex[NumberofPath];

                Complex     TxTemplateRe, TxTemplateIm, RxTemplateRe, RxTemplateIm;
                Complex		    CRe      = new Complex(0.0, 0.0);
                Complex		    CIm      = new Complex(0.0, 0.0);
                double[]      LocTemp	= new double[InputPatternInterval];
                Complex     exp_j_mlk  = new Complex(0.0, 0.0);

                // Only pairs with i2 ≥ i1 are computed. The lower triangle is filled by
                // conjugation afterwards.
                for (i1 = 0; i1 < NumberofAntenna; i1++)
                {
                    for (i2 = i1; i2 < NumberofAntenna; i2++)
                    {
                        j1 = i1;
                        j2 = i2;

                        // A user-defined pattern flagged with TxPhaseCenterFlag adds no geometric
                        // phase, so the path difference is zero at every angle.
                        if (FlagAntennaPattern == MIMOOTAAntennaPattern.UserDefine && InputEmulator.MultipleProbeAntennaConfiguration.TxPhaseCenterFlag == true)
                        {
                            for (k1 = 0; k1 < InputPatternInterval; k1++)
                            {
                                LocTemp[k1] = 0.0;
                            }
                        }
                        else
                        {
                            // d is the distance between the two antennas and phi is the direction
                            // of the line between them. Each sample stores d·sin(phi + angle), the
                            // path difference along that direction. The phase is -2π times this,
                            // so coordinates act as wavelengths.
                            tmp1 = InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[j2].XCoordinate - InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[j1].XCoordinate;
                            tmp2 = InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[j2].YCoordinate - InputEmulator.MultipleProbeAntennaConfiguration.TxAntennas[j1].YCoordinate;
                            tmp3 = System.Math.Sqrt(tmp1 * tmp1 + tmp2 * tmp2);
                            phi = System.Math.Atan2(tmp2, tmp1);
                            for (k1 = 0; k1 < InputPatternInterval; k1++)
                            {
                                LocTemp[k1] = tmp3 * System.Math.Sin(phi + AntennaAngle[k1] * Math.PI / 180);
                            }
                        }

                        // The sums are cleared for every antenna pair, because each path
                        // accumulates one value per pair.
                        for (k1 = 0; k1 < NumberofPath; k1++)
                        {                                    
                            CorrelationRe[k1] = new Complex(0.0, 0.0);
                            CorrelationIm[k1] = new Complex(0.0, 0.0);
                        }

                        for (k1 = 0; k1 < InputPatternInterval; k1++)
                        {
                            // Here "Re" and "Im" name template components 0 and 1, not real and
                            // imaginary parts.
                            TxTemplateRe = TxAntennaTemplate[j1, k1, 0];
                            TxTemplateIm = TxAntennaTemplate[j1, k1, 1];
                            RxTemplateRe = RxAntennaTemplate[j2, k1, 0];
                            RxTemplateIm = RxAntennaTemplate[j2, k1, 1];
                            // Complex product of antenna j1's Tx component with antenna j2's
                            // conjugated component, taken once for component 0 and once for
                            // component 1.
                            CRe.dReal = TxTemplateRe.dReal * RxTemplateRe.dReal - TxTemplateRe.dImag * RxTemplateRe.dImag;
                            CRe.dImag = TxTemplateRe.dReal * RxTemplateRe.dImag + TxTemplateRe.dImag * RxTemplateRe.dReal;
                            CIm.dReal = TxTemplateIm.dReal * RxTemplateIm.dReal - TxTemplateIm.dImag * RxTemplateIm.dImag;
                            CIm.dImag = TxTemplateIm.dReal * RxTemplateIm.dImag + TxTemplateIm.dImag * RxTemplateIm.dReal;
                            
                            // Mixes the two components by the cross-polar leakage. Vertical-probe
                            // correlation (CR_Re) is Fap·C0 + leak·C1, and the other probe (CR_Im)
                            // is leak·C0 + Fan·C1. Example: both antennas at 0° polarization on an
                            // omni pattern give C0 = 1 and C1 = 0, so CR_Re ≈ 0.863 and CR_Im ≈
                            // 0.137 at 8 dB.
                            CR_Re.dReal = CRe.dReal * Fap + CIm.dReal * XPR_BaseStation;
                            CR_Re.dImag = CRe.dImag * Fap + CIm.dImag * XPR_BaseStation;
                            CR_Im.dReal = CRe.dReal * XPR_Receiver + CIm.dReal * Fan;
                            CR_Im.dImag = CRe.dImag * XPR_Receiver + CIm.dImag * Fan;
                            // Turns the path difference into a phase in place. LocTemp is rebuilt
                            // for each pair before this, so the scaling is never applied twice.
                            LocTemp[k1] *= (-2 * System.Math.PI);

                            // e^(j·phase), applied to both mixed terms by explicit complex
                            // multiplication.
                            exp_j_mlk.dReal = System.Math.Cos(LocTemp[k1]);
                            exp_j_mlk.dImag = System.Math.Sin(LocTemp[k1]);

                            CT_Re.dReal = CR_Re.dReal * exp_j_mlk.dReal - CR_Re.dImag * exp_j_mlk.dImag;
                            CT_Re.dImag = CR_Re.dReal * exp_j_mlk.dImag + CR_Re.dImag * exp_j_mlk.dReal;

                            CT_Im.dReal = CR_Im.dReal * exp_j_mlk.dReal - CR_Im.dImag * exp_j_mlk.dImag;
                            CT_Im.dImag = CR_Im.dReal * exp_j_mlk.dImag + CR_Im.dImag * exp_j_mlk.dReal;

                            // Every path shares the same angle samples but weights them by its own
                            // normalized spectrum. The result is a per-path weighted average over
                            // angles.
                            for (k2 = 0; k2 < NumberofPath; k2++)
                            {
                                 Re = ProbeAngleTable[k2][k1];
                                 CorrelationRe[k2].dReal += CT_Re.dReal * Re;
			                     CorrelationRe[k2].dImag += CT_Re.dImag * Re;
                                 CorrelationIm[k2].dReal += CT_Im.dReal * Re;
                                 CorrelationIm[k2].dImag += CT_Im.dImag * Re;
                            }

                        }

                        // Stores P and Q for the pair and copies P into the path's
                        // TxCorrelationCoefficients, replacing any values held there.
                        for (k2 = 0; k2 < NumberofPath; k2++)
                        {
                            LocalSpatialPCorrelationMatrix[k2][i1, i2] = CorrelationRe[k2];
                            LocalSpatialQCorrelationMatrix[k2][i1, i2] = CorrelationIm[k2];
                            InputEmulator.MIMOOTAChannel.MIMOOTAPaths[k2].TxCorrelationCoefficients[i1, i2] = LocalSpatialPCorrelationMatrix[k2][i1, i2];
                        }
                    }
                }

                // Completes P, Q and the stored coefficients as Hermitian: each entry below the
                // diagonal is the conjugate of its mirror.
                for (k1 = 0; k1 < NumberofPath; k1++)
                {
                    for (k2 = 0; k2 < NumberofAntenna; k2++)
                    {
                        for (k3 = 0; k3 < k2; k3++)
                        {
                            LocalSpatialPCorrelationMatrix[k1][k2, k3] = Complex.conj(LocalSpatialPCorrelationMatrix[k1][k3, k2]);
                            LocalSpatialQCorrelationMatrix[k1][k2, k3] = Complex.conj(LocalSpatialQCorrelationMatrix[k1][k3, k2]);
                            InputEmulator.MIMOOTAChannel.MIMOOTAPaths[k1].TxCorrelationCoefficients[k2, k3] = LocalSpatialPCorrelationMatrix[k1][k2, k3];
                        }
                    }
                }

                // Assembles the full matrix. Index k splits into antenna m = k / probes and probe
                // l = k % probes. With 2 probes, k1 = 3 gives antenna 1 and probe 1.
                for (m = 0; m < NumberofPath; m++)
                {
                    for (k1 = 0; k1 < NumberofAntenna * NumberofProbeAntenna; k1++)
                    {
                        for (k2 = k1; k2 < NumberofAntenna * NumberofProbeAntenna; k2++)
                        {
                            m1 = k1 / NumberofProbeAntenna;
                            l1 = k1 - m1 * NumberofProbeAntenna;

                            m2 = k2 / NumberofProbeAntenna;
                            l2 = k2 - m2 * NumberofProbeAntenna;

                            // Only same-probe entries are set here: vertical probes take P and all
                            // other polarizations take Q. Entries for different probes keep their
                            // Kronecker value.
                            if (l1 == l2)
                            {
                                if (InputEmulator.MultipleProbeAntennaConfiguration.ProbeAntennas[l1].ProbeAntennaPolarizationDirection == MIMOOTAMultipleProbeAntennaPolarizationDirection.Vertical)
                                {
                                    LocalCorrelationMatrix[m][k1, k2] = LocalSpatialPCorrelationMatrix[m][m1, m2];
                                }
                                else
                                {
                                    LocalCorrelationMatrix[m][k1, k2] = LocalSpatialQCorrelationMatrix[m][m1, m2];
                                }
                            }
                        }
                    }
                    // Mirrors the upper triangle by conjugation, keeping the full matrix
                    // Hermitian.
                    for (k1 = 0; k1 < NumberofAntenna * NumberofProbeAntenna; k1++)
                    {
                        for (k2 = 0; k2 < k1; k2++)
                        {
                            LocalCorrelationMatrix[m][k1, k2] = Complex.conj(LocalCorrelationMatrix[m][k2, k1]);
                        }
                    }
                }
            }

            // The NLOS imbalance is derived from whichever correlation matrix the steps above
            // produced.
            NLOSPowerImbalance = new double[NumberofPath, NumberofAntenna * NumberofProbeAntenna];

            for (k1 = 0; k1 < NumberofPath; k1++)
            {
                for (k2 = 0; k2 < NumberofAntenna * NumberofProbeAntenna; k2++)
                {
                    // Complex.mag of each diagonal entry. In the 8 dB, 0° omni example, a
                    // vertical-probe entry gives about 0.863 and any other probe about 0.137.
                    NLOSPowerImbalance[k1, k2] = Complex.mag(LocalCorrelationMatrix[k1][k2, k2]);
                }
            }

            // Adds back the rotation subtracted at the start, so each path's AverageAoD returns to
            // its stored value.
            if (InputEmulator.TxCorrelationSource == CorrelationSource.FromCustomAntennaSetup)
            {
                for (d2 = 0; d2 < InputEmulator.MIMOOTAChannel.MIMOOTAPaths.Length; d2++)
                {
                    InputEmulator.MIMOOTAChannel.MIMOOTAPaths[d2].AverageAoD += InputEmulator.MultipleProbeAntennaConfiguration.TxAntennaRotationAngle;
                }
            }

            // Each returned matrix has side NumberofTx*NumberofProbeAntenna, one matrix per path.
            return LocalCorrelationMatrix;
        } 
    }
}
