/*
 * Computes one linear gain figure for a single side of the MIMO link by averaging, over that
 * side's antenna elements, the power each element collects from the channel paths of Channels[0,
 * 0]. The method first picks the Tx and Rx pattern codes for the active fading model. Only when
 * the correlation source is the custom antenna setup does it compute anything, and then only for
 * the side that the rotation mode does not name. That side's element patterns are sampled on a
 * regular angle grid, weighted by each path's normalized power angular spectrum, and folded into
 * one Hermitian correlation matrix per path. Diffuse power from the matrix diagonals and
 * line-of-sight power from each element's pattern at the LOS angle are mixed by each path's Rician
 * factor and weighted by normalized path loss. If no branch runs, the method returns 1; otherwise
 * it also clamps AntennaPatternIntervalAngle in the input configuration as a side effect.
 */
using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    public partial class ClassChannelModel
    {
        /// <summary>
        /// Returns a linear power ratio, not dB. In the branches that compute it, Channels[0, 0]
        /// must hold at least one path, because path 0 supplies the XPR used for every path. The
        /// helpers AngleRefine, PASCal, ThreeSectorAntennaGain and SixSectorAntennaGain, and the
        /// member InputEmulator_Copy, are reached without qualification on this class.
        /// </summary>
        public double OneSideAntennaGainCalculation(FadingModelInputEmulator InputEmulator)
        {
            // Stays 1 when neither rotation branch applies, for example with no rotation, a
            // non-custom correlation source, or an element pattern code of 4.
            double OneSideAntennaGain_linear=1; /* Linear One-side Antenna Gain*/
            int TxAntennaPattern;								//Type of Tx antenna pattern
            int RxAntennaPattern;						//Type of Rx antenna pattern

            // Each fading model keeps its own pair of pattern settings. Only the pair for the
            // active model matters, and it is reduced to an int code (0 isotropic, 1 three-sector,
            // 2 six-sector, 3 custom, 4 excluded below).
            switch (InputEmulator.Model)
            {
                    /*Judge the fading model*/
                case ChannelFadingModel.MobileWiMax: //Mobile WiMax fading model
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.MobileWiMaxTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.MobileWiMaxRxAntennaPattern;  
                    break;
                case ChannelFadingModel.LTE: //LTE fading model
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.LteTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.LteRxAntennaPattern;  
                    break;
                case ChannelFadingModel.TGn: //TGn fading model
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.TgnTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.TgnRxAntennaPattern;  
                    break;
                case ChannelFadingModel.None: //None fading model
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;  
                    break;
                case ChannelFadingModel.DVB: //DVB fading model
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.DvbTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.DvbRxAntennaPattern;  
                    break;
                // Any model not listed uses the same pattern fields as the None model.
                default:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern; //Obtain the antenna type
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;  
                    break;
            }

            // Receive-side rotation leaves the transmit array fixed, so this branch measures the
            // Tx side. The condition tests the Tx pattern code, and RxRotation and TxRotation are
            // different members, so at most one of the two branches runs.
            if (InputEmulator.AntennaConfiguration.AntRotationMode == MIMOOTAAntennaRotationMode.RxRotation
                && InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup && TxAntennaPattern != 4 /*antenna type OMNI*/)    //For Rx antenna rotation only
            {
                int NumberofTx = InputEmulator.NumberofTx;

                // Path count is taken from the first channel entry only; every later per-path
                // array and loop is sized by it.
                int NumberofPaths = InputEmulator.Channels[0, 0].Paths.Length;
                // One NumberofTx-by-NumberofTx complex matrix per path. The pair loop below writes
                // every element, upper triangle directly and lower triangle by conjugation;
                // zeroing here gives defined values before that.
                Complex[][,] ACTTx = new Complex[NumberofPaths][,];
                for (int i = 0; i < NumberofPaths; i++)
                {
                    ACTTx[i] = new Complex[NumberofTx, NumberofTx];
                }
                for (int i = 0; i < NumberofPaths; i++)
                {
                    for (int j = 0; j < NumberofTx; j++)
                    {
                        for (int k = 0; k < NumberofTx; k++)
                        {
                            ACTTx[i][j, k] = new Complex(0, 0);
                        }
                    }
                }


                NumberofTx = InputEmulator.NumberofTx;
                NumberofPaths = InputEmulator.Channels[0, 0].Paths.Length;
                // Clamps the grid spacing to 1..5 degrees and writes it back into the shared
                // configuration, so later readers see the clamped value too.
                InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Min(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 5);
                InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Max(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1);
                int Len_Int = InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;

                // Grid size depends on the spacing: 1 gives 360 angles, 2 gives 180, 3 gives 120,
                // 4 gives 90, 5 gives 72; 360 divides evenly for all of these.
                int NumberofAoD = 360 / Len_Int;

                // The LOS departure angle is passed through AngleRefine before it is compared
                // against the grid below.
                double LOSAoD = AngleRefine(InputEmulator.LOSComponentAoD);

                double[] AoDVector = new double[NumberofAoD];
                for (int i = 0; i < NumberofAoD; i++)
                {
                    // Grid starts at -180 degrees and stops one step short of +180; with spacing 5
                    // it is -180, -175, ..., 175.
                    AoDVector[i] = -180 + i * Len_Int;   //Generate the AoD Vector
                }

                //Tx
                Complex[,,] SpaceAntPat_Rx = new Complex[NumberofTx, NumberofAoD, 2];   //The Space Pattern of Tx Antenna
                // Conjugated copy of the pattern, used as the second factor in each element-pair
                // product.
                Complex[,,] SpaceAntPat_ConjRx = new Complex[NumberofTx, NumberofAoD, 2]; //Conjugate of Tx Antenna Space Pattern
                // Each element's two polarization components of the pattern evaluated at the LOS
                // angle, used only for the line-of-sight power.
                Complex[,] Polar_MatchRx = new Complex[NumberofTx, 2];        //Match item of Antenna Polarization
                // Per-element LOS power, |component 0|² + |component 1|², filled after the
                // correlation step.
                double[] LOSArgRx = new double[NumberofTx];

                // Codes 0 to 3 fill the pattern arrays; any other code leaves them as allocated.
                switch (TxAntennaPattern)    //Obtain the Space Antenna Pattern of each element along AoD
                {
                    case 0:   //Isotropic Antenna
                        for (int u = 0; u < NumberofTx; u++)
                        {
                            // Isotropic gain is 1 in every direction, split across the two
                            // components by the element's polarization angle in degrees. The
                            // squared magnitudes always sum to 1, for example cos²45° + sin²45° =
                            // 0.5 + 0.5.
                            Polar_MatchRx[u, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI),0);
                            Polar_MatchRx[u, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                            for (int v = 0; v < NumberofAoD; v++)
                            {
                                // Same value for every grid angle, because an isotropic element
                                // has no direction dependence.
                                SpaceAntPat_Rx[u, v, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                    break;

                    case 1:      //Three-sector antenna pattern
                        for (int u = 0; u < NumberofTx; u++)
                        {
                            // Sector gain at the LOS angle scales both polarization components. It
                            // does not depend on u, so every element gets the same value.
                            double ThreeSecAntGain  = ThreeSectorAntennaGain(LOSAoD);
                            Polar_MatchRx[u, 0] = new Complex(ThreeSecAntGain*Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                            Polar_MatchRx[u, 1] = new Complex(ThreeSecAntGain*Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);

                            for (int v = 0; v < NumberofAoD; v++)
                            {
                                // Sector gain is evaluated at each grid angle and then split by
                                // polarization exactly like the isotropic case.
                                double ThreeSecAntGainFARay = ThreeSectorAntennaGain(AoDVector[v]);
                                SpaceAntPat_Rx[u, v, 0] = new Complex(ThreeSecAntGainFARay * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(ThreeSecAntGainFARay * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                        break;
                    case 2:       //Six-sector antenna pattern
                        for (int u = 0; u < NumberofTx; u++)
                        {
                            // Same scheme as the three-sector case, using the six-sector gain
                            // function.
                            double SixSectAntGain = SixSectorAntennaGain(LOSAoD);
                            Polar_MatchRx[u, 0] = new Complex(SixSectAntGain*Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                            Polar_MatchRx[u, 1] = new Complex(SixSectAntGain*Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                            for (int v = 0; v < NumberofAoD; v++)
                            {
                                double SixSectAntGainFARay = SixSectorAntennaGain(AoDVector[v]);
                                SpaceAntPat_Rx[u, v, 0] = new Complex(SixSectAntGainFARay * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(SixSectAntGainFARay * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                        break;
                    case 3:       //Custom Antenna Pattern
                        for (int u = 0; u < NumberofTx; u++)
                        {
                            for (int v = 0; v < NumberofAoD; v++)
                            {
                                // InputPattern rows are read at a one-degree pitch. Row v*Len_Int
                                // matches grid angle -180 + v*Len_Int, so row r stands for -180 +
                                // r degrees. The pattern must have at least
                                // (NumberofAoD-1)*Len_Int+1 rows; column 0 and column 1 are the
                                // two polarization components.
                                SpaceAntPat_Rx[u, v, 0] = InputEmulator.AntennaConfiguration.TxAntennas[u].InputPattern[v * Len_Int, 0];
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = InputEmulator.AntennaConfiguration.TxAntennas[u].InputPattern[v * Len_Int, 1];
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                            // Defaults cover LOS angles off the grid: below -180 both indexes end
                            // at 0, and above the last grid angle both stay at NumberofAoD-1.
                            int Min1 = 0, Min2 = NumberofAoD - 1;
                            // Min1 ends as the last grid index whose angle is at or below the LOS
                            // angle.
                            for (int v = 0; v < NumberofAoD; v++)
                            {
                                if (AoDVector[v] <= LOSAoD)
                                    Min1 = v;
                            }
                            // Scanning downward, Min2 ends as the first grid index whose angle is
                            // at or above the LOS angle.
                            for (int v = (NumberofAoD - 1); v >= 0; v--)
                            {
                                if (AoDVector[v] >= LOSAoD)
                                    Min2 = v;
                            }
                            // With LOS past the last grid angle, for example 177.5 with spacing 5,
                            // Min1 and Min2 are both 71, so the next test assigns the same sample
                            // again.
                            if (LOSAoD > AoDVector[NumberofAoD - 1])
                            {
                                Polar_MatchRx[u, 0] = SpaceAntPat_Rx[u, NumberofAoD - 1, 0];
                                Polar_MatchRx[u, 1] = SpaceAntPat_Rx[u, NumberofAoD - 1, 1];
                            }
                            // LOS falling exactly on a grid angle takes that sample directly and
                            // avoids a zero-width interpolation.
                            if (Min1 == Min2)
                            {
                                Polar_MatchRx[u, 0] = SpaceAntPat_Rx[u, Min1, 0];
                                Polar_MatchRx[u, 1] = SpaceAntPat_Rx[u, Min1, 1];
                            }
                            else
                            {
                                // Between two grid samples, magnitude and phase are interpolated
                                // separately rather than real and imaginary parts, so a phase
                                // rotation between samples does not shrink the gain.
                                double Gain1 = Complex.mag(SpaceAntPat_Rx[u, Min1, 0]);
                                double Gain2 = Complex.mag(SpaceAntPat_Rx[u, Min2, 0]);
                                double Phase1 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min1, 0]), Complex.real(SpaceAntPat_Rx[u, Min1, 0]));
                                double Phase2 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min2, 0]), Complex.real(SpaceAntPat_Rx[u, Min2, 0]));
                                // Moves Phase2 by one turn so it lies within π of Phase1.
                                // Interpolation then follows the shorter arc, for example from
                                // 170° toward -170° through 180° rather than through 0°.
                                if (Phase2 - Phase1 > Math.PI)
                                    Phase2 = Phase2 - 2 * Math.PI;
                                else if (Phase2 - Phase1 < -Math.PI)
                                    Phase2 = Phase2 + 2 * Math.PI;
                                // Linear weight between the two samples: with spacing 5 and LOS
                                // 12.5, Min1 = 38 (10°), Min2 = 39 (15°), so the fraction is 2.5/5
                                // = 0.5.
                                double Gain = Gain1 + (LOSAoD - AoDVector[Min1]) / (AoDVector[Min2] - AoDVector[Min1]) * (Gain2 - Gain1);
                                double Phase = Phase1 + (LOSAoD - AoDVector[Min1]) / (AoDVector[Min2] - AoDVector[Min1]) * (Phase2 - Phase1);
                                Polar_MatchRx[u, 0] = new Complex(Gain * Math.Cos(Phase), Gain * Math.Sin(Phase));

                                // Repeats the same magnitude and phase interpolation for
                                // polarization component 1.
                                double Gain3 = Complex.mag(SpaceAntPat_Rx[u, Min1, 1]);
                                double Gain4 = Complex.mag(SpaceAntPat_Rx[u, Min2, 1]);
                                double Phase3 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min1, 1]), Complex.real(SpaceAntPat_Rx[u, Min1, 1]));
                                double Phase4 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min2, 1]), Complex.real(SpaceAntPat_Rx[u, Min2, 1]));
                                if (Phase4 - Phase3 > Math.PI)
                                    Phase4 = Phase4 - 2 * Math.PI;
                                else if (Phase4 - Phase3 < -Math.PI)
                                    Phase4 = Phase4 + 2 * Math.PI;
                                double Gain5 = Gain3 + (LOSAoD - AoDVector[Min1]) / (AoDVector[Min2] - AoDVector[Min1]) * (Gain4 - Gain3);
                                double Phase5 = Phase3 + (LOSAoD - AoDVector[Min1]) / (AoDVector[Min2] - AoDVector[Min1]) * (Phase4 - Phase3);
                                Polar_MatchRx[u, 1] = new Complex(Gain5 * Math.Cos(Phase5), Gain5 * Math.Sin(Phase5));
                            }

                        }
                        break;
                }

                // Per-path power angular spectrum sampled on the same grid as the patterns.
                double[][] PAS = new double[NumberofPaths][];


                // In this branch the spectrum settings come from PASTx, matching the Tx side
                // measured here.
                PowerAngularSpectrum PAS_Rx = InputEmulator.PASTx;

                // XPR of path 0, negated, supplies the polarization weights for all paths.
                double Xref = -InputEmulator.Channels[0,0].Paths[0].XPR;
                // The four weights form two pairs that each sum to 1: PParra + PPera = 1 and PPar
                // + PPer = 1. For XPR 8 dB, 10^(-0.8) ≈ 0.158, giving about 0.863 and 0.137.
                double PParra = 1.0 / (1.0 + Math.Pow(10, Xref / 10));
                double PPer = 1.0 / (1.0 + Math.Pow(10, Xref / 10));
                double PPera = Math.Pow(10, Xref / 10) / (1.0 + Math.Pow(10, Xref / 10));
                double PPar = Math.Pow(10, Xref / 10) / (1.0 + Math.Pow(10, Xref / 10));
                for (int u = 0; u < NumberofPaths; u++)
                {
                    // The mean angle is converted to radians while the grid stays in degrees; both
                    // are handed to PASCal as they are.
                    double AverageAoD = InputEmulator.Channels[0, 0].Paths[u].AverageAoD * Math.PI / 180;
                    double PathASofAoD = InputEmulator.Channels[0, 0].Paths[u].PathASofAoD;
                    PAS[u] = new double[NumberofAoD];
                    // PASCal supplies the spectrum through the out parameter, replacing the array
                    // allocated on the previous line.
                    PASCal(out PAS[u], PathASofAoD, AverageAoD, PAS_Rx, AoDVector, NumberofAoD);
                    // Each path's spectrum is scaled to sum to 1, so it acts as a set of angle
                    // weights and a path contributes unit power before path-loss weighting.
                    double SumofPAS = 0;
                    for (int v = 0; v < NumberofAoD; v++)
                    {
                        SumofPAS += PAS[u][v];
                    }
                    for (int v = 0; v < NumberofAoD; v++)
                    {
                        PAS[u][v] = PAS[u][v] / SumofPAS;
                    }
                }




                /***************************Correlation Matrix for Antenna Link*************************/
                Complex s1 = new Complex(0, 0), s11 = new Complex(0, 0);
                Complex s2 = new Complex(0, 0);
                Complex s12 = new Complex(0, 0);
                Complex[] s22 = new Complex[NumberofPaths];

                // Only pairs with Num_AntEle2 at or above Num_AntEle1 are computed; the lower
                // triangle is filled by conjugation below.
                for (int Num_AntEle1 = 0; Num_AntEle1 < NumberofTx; Num_AntEle1++)
                {
                    for (int Num_AntEle2 = Num_AntEle1; Num_AntEle2 < NumberofTx; Num_AntEle2++)
                    {
                        int Eles = Num_AntEle1;
                        int Eled;

                        Eled = Num_AntEle2;

                        double[] ArraySteps = new double[NumberofAoD];        //Array steps vector

                        // A custom pattern with phase center enabled drops the geometric phase
                        // term, leaving only the pattern product.
                        if (TxAntennaPattern == 3 && InputEmulator.AntennaConfiguration.TxPhaseCenterFlag == true) //Antenna type is Custom and Phase Center is enabled
                        {
                            for (int u = 0; u < NumberofAoD; u++)
                            {
                                ArraySteps[u] = 0;
                            }
                        }
                        else                           //For non-custom antenna pattern and the custom pattern without phase center
                        {
                            // Separation and bearing from element Eles to element Eled in the
                            // array plane; for the diagonal both are 0, so the step is 0 at every
                            // angle.
                            double XDiff = InputEmulator.AntennaConfiguration.TxAntennas[Eled].XCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[Eles].XCoordinate;
                            double YDiff = InputEmulator.AntennaConfiguration.TxAntennas[Eled].YCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[Eles].YCoordinate;
                            double DiffArraySteps = Math.Sqrt(XDiff * XDiff + YDiff * YDiff);
                            double ArrayPar = Math.Atan2(YDiff, XDiff);
                            for (int u = 0; u < NumberofAoD; u++)
                            {
                                // Projected separation toward each grid angle. For elements at
                                // (0,0) and (0.5,0) at 90°, it is 0.5·sin(0 + π/2) = 0.5.
                                ArraySteps[u] = DiffArraySteps * Math.Sin(ArrayPar + AoDVector[u] * Math.PI / 180);
                            }

                        }

                        // Accumulators are recreated for each pair, so the objects stored into
                        // ACTTx are not reused by the next pair.
                        for (int u = 0;u < NumberofPaths;u++ )
                        {
                            s22[u] = new Complex(0, 0);
                        }

                        for (int u = 0; u < NumberofAoD; u++)
                        {
                            // Component pair a and pair b are taken from element Eles directly and
                            // from element Eled conjugated, so each product is a correlation term,
                            // not a power.
                            Complex TxSpaGain_a = SpaceAntPat_Rx[Eles, u, 0];
                            Complex TxSpaGain_b = SpaceAntPat_Rx[Eles, u, 1];
                            Complex RxSpaGain_a = SpaceAntPat_ConjRx[Eled, u, 0];
                            Complex RxSpaGain_b = SpaceAntPat_ConjRx[Eled, u, 1];

                            // Complex multiplication written out in parts: s11 =
                            // pattern_a(Eles)·conj(pattern_a(Eled)), and s12 likewise for
                            // component b.
                            s11.dReal = TxSpaGain_a.dReal * RxSpaGain_a.dReal - TxSpaGain_a.dImag * RxSpaGain_a.dImag;
                            s11.dImag = TxSpaGain_a.dReal * RxSpaGain_a.dImag + TxSpaGain_a.dImag * RxSpaGain_a.dReal;

                            s12.dReal = TxSpaGain_b.dReal * RxSpaGain_b.dReal - TxSpaGain_b.dImag * RxSpaGain_b.dImag;
                            s12.dImag = TxSpaGain_b.dReal * RxSpaGain_b.dImag + TxSpaGain_b.dImag * RxSpaGain_b.dReal;

                            // Because each weight pair sums to 1, this evaluates to s11 + s12 for
                            // any finite XPR.
                            s1.dReal = s11.dReal * PParra + s11.dReal * PPera + s12.dReal * PPar + s12.dReal * PPer;
                            s1.dImag = s11.dImag * PParra + s11.dImag * PPera + s12.dImag * PPar + s12.dImag * PPer;

                            // The step becomes a phase in radians, so one coordinate unit equals
                            // one full cycle; the 0.5 example above gives -π.
                            ArraySteps[u] = -2 * Math.PI * ArraySteps[u];
                            Complex ArrayStep = new Complex(0, 0);

                            ArrayStep.dReal = Math.Cos(ArraySteps[u]);
                            ArrayStep.dImag = Math.Sin(ArraySteps[u]);

                            // Rotates the pattern product by the geometric phase, s2 =
                            // s1·e^{j·step}.
                            s2.dReal = s1.dReal * ArrayStep.dReal - s1.dImag * ArrayStep.dImag;
                            s2.dImag = s1.dReal * ArrayStep.dImag + s1.dImag * ArrayStep.dReal;
                            // Each path integrates the same angle-wise product with its own
                            // spectrum weights, so one pass over the grid fills every path's entry
                            // for this pair.
                            for (int v = 0; v < NumberofPaths; v++)
                            {
                                double PASin = PAS[v][u];
                                s22[v].dReal += s2.dReal * PASin;
                                s22[v].dImag += s2.dImag * PASin;
                            }

                        }
                        for (int u = 0; u < NumberofPaths; u++)
                        {
                            // Stores the upper-triangle entry for every path.
                            ACTTx[u][Num_AntEle1, Num_AntEle2] = s22[u];
                        }
                        // Off-diagonal pairs get a conjugated mirror, which keeps every per-path
                        // matrix Hermitian; diagonal entries are written once.
                        if (Num_AntEle2 > Num_AntEle1)
                        {
                            for (int u = 0; u < NumberofPaths; u++)
                            {
                                ACTTx[u][Num_AntEle2, Num_AntEle1] = Complex.conj(s22[u]);
                            }
                        }
                    }

                }

                /****************************************************************************************************/

                //Arguments of the LOS component
                for (int u = 0; u < NumberofTx; u++)
                {
                    // Multiplying a value by its conjugate gives |z|², so this is the element's
                    // LOS power across both polarizations; for isotropic elements it is always 1.
                    LOSArgRx[u] = Complex.mag(Polar_MatchRx[u, 0] * Complex.conj(Polar_MatchRx[u, 0])) + Complex.mag(Polar_MatchRx[u, 1] * Complex.conj(Polar_MatchRx[u, 1]));
                }


                // Per-element gain accumulated over all paths.
                double[] Gain1CellCenter = new double[NumberofTx];
                for (int u = 0; u < NumberofTx; u++)
                {
                    Gain1CellCenter[u] = 0;
                }


                double[] PathLoss = new double[NumberofPaths];
                double[] PathLossLinear = new double[NumberofPaths];
                double PLTotal = 0;
                for (int u = 0; u < NumberofPaths; u++)
                {
                    // Losses and fading types come from InputEmulator_Copy, not the parameter. Its
                    // Channels[0, 0] must hold at least NumberofPaths paths.
                    PathLoss[u] = InputEmulator_Copy.Channels[0, 0].Paths[u].Loss;

                    // dB to linear, then scaled so the path weights sum to 1. For losses of 0 and
                    // -3 dB, 1 and 0.501 become about 0.666 and 0.334.
                    PathLossLinear[u] = Math.Pow(10, PathLoss[u] / 10);
                    PLTotal += PathLossLinear[u];
                }
                for (int u = 0; u < NumberofPaths; u++)
                {
                    PathLossLinear[u] = PathLossLinear[u] / PLTotal;
                }



                for (int u = 0; u < NumberofPaths; u++)      //Assuming NumberofCluster not changed
                {
                    for (int v = 0; v < NumberofTx; v++)
                    {
                        // Non-Rician paths contribute only diffuse power, the magnitude of the
                        // diagonal correlation entry.
                        if ((InputEmulator_Copy.Channels[0, 0].Paths[u].FadingType != FadingType.Rician))
                        {
                            Gain1CellCenter[v] =
                                Complex.mag(ACTTx[u][v, v]) * PathLossLinear[u] + Gain1CellCenter[v];

                        }
                        else
                        {
                            // Rician factor in dB to linear. At 10 dB, K = 10, so diffuse power
                            // gets 1/11 and LOS power gets 10/11.
                            double K_Ric = Math.Pow(10, InputEmulator_Copy.Channels[0, 0].Paths[u].RicianFactor / 10);

                            // Splits the path's power between the diffuse diagonal entry and the
                            // element's LOS power, then applies the path weight.
                            Gain1CellCenter[v] = Gain1CellCenter[v] + 1 / (K_Ric + 1) * Complex.mag(ACTTx[u][v, v]) * PathLossLinear[u]
                                + K_Ric / (1 + K_Ric) * LOSArgRx[v] * PathLossLinear[u];
                        }
                    }
                }




                // With isotropic elements each diagonal entry is 1 and each LOS power is 1, so
                // every element sums to the path weights, that is 1, and the average below is 1.
                double Gain1CellCenterTotal = 0;
                for (int u = 0; u < NumberofTx; u++)
                {
                    Gain1CellCenterTotal = Gain1CellCenter[u] + Gain1CellCenterTotal;
                }

                // Average over elements, so arrays with different element counts give comparable
                // values.
                OneSideAntennaGain_linear = Gain1CellCenterTotal / NumberofTx;
            }

            // Transmit-side rotation leaves the receive array fixed, so this branch mirrors the
            // one above with Rx elements, arrival angles, PASRx and RxPhaseCenterFlag.
            if (InputEmulator.AntennaConfiguration.AntRotationMode == MIMOOTAAntennaRotationMode.TxRotation
                && InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup && RxAntennaPattern != 4 /*antenna type OMNI*/)    //For Tx antenna rotation only
            {
                int NumberofRx = InputEmulator.NumberofRx;
                int NumberofPaths = InputEmulator.Channels[0, 0].Paths.Length;
                // One NumberofRx-by-NumberofRx matrix per path; all entries are written by the
                // pair loop below.
                Complex[][,] ACTRx = new Complex[NumberofPaths][,];
                for (int i = 0; i < NumberofPaths; i++)
                {
                    ACTRx[i] = new Complex[NumberofRx, NumberofRx];
                }
                for (int i = 0; i < NumberofPaths; i++)
                {
                    for (int j = 0; j < NumberofRx; j++)
                    {
                        for (int k = 0; k < NumberofRx; k++)
                        {
                            ACTRx[i][j, k] = new Complex(0, 0);
                        }
                    }
                }

                NumberofRx = InputEmulator.NumberofRx;
                NumberofPaths = InputEmulator.Channels[0, 0].Paths.Length;
                // Same 1..5 degree clamp, written back into the configuration.
                InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Min(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 5);
                InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Max(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1);
                int Len_Int = InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;

                // Same grid sizes as the Tx branch, for example 72 angles at 5-degree spacing.
                int NumberofAoA = 360 / Len_Int;

                // LOS arrival angle is refined the same way before grid matching.
                double LOSAoA = AngleRefine(InputEmulator.LOSComponentAoA);

                double[] AoAVector = new double[NumberofAoA];
                for (int i = 0; i < NumberofAoA; i++)
                {
                    AoAVector[i] = -180 + i * Len_Int;   //Generate the AoA Vector
                }

                //Rx
                Complex[,,] SpaceAntPat_Rx = new Complex[NumberofRx, NumberofAoA, 2];   //The Space Pattern of Rx Antenna
                Complex[,,] SpaceAntPat_ConjRx = new Complex[NumberofRx, NumberofAoA, 2]; //Conjugate of Rx Antenna Space Pattern
                Complex[,] Polar_MatchRx = new Complex[NumberofRx, 2];        //Match item of Antenna Polarization
                double[] LOSArgRx = new double[NumberofRx];

                // Codes 0 to 3 fill the Rx pattern arrays the same way as the Tx branch; other
                // codes leave them as allocated.
                switch (RxAntennaPattern)    //Obtain the Space Antenna Pattern of each element along AoA
                {
                    case 0:   //Isotropic Antenna
                        for (int u = 0; u < NumberofRx; u++)
                        {
                            // Isotropic Rx elements split unit gain by polarization angle, so
                            // their LOS power is 1.
                            Polar_MatchRx[u, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                            Polar_MatchRx[u, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                            for (int v = 0; v < NumberofAoA; v++)
                            {
                                SpaceAntPat_Rx[u, v, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                        break;

                    case 1:      //Three-sector antenna pattern
                        for (int u = 0; u < NumberofRx; u++)
                        {
                            // The three-sector gain at the LOS arrival angle is identical for
                            // every Rx element.
                            double ThreeSecAntGain  = ThreeSectorAntennaGain(LOSAoA);
                            Polar_MatchRx[u, 0] = new Complex(ThreeSecAntGain*Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                            Polar_MatchRx[u, 1] = new Complex(ThreeSecAntGain*Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);

                            for (int v = 0; v < NumberofAoA; v++)
                            {
                                double ThreeSecAntGainFARay = ThreeSectorAntennaGain(AoAVector[v]);
                                SpaceAntPat_Rx[u, v, 0] = new Complex(ThreeSecAntGainFARay * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(ThreeSecAntGainFARay * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                        break;
                    case 2:       //Six-sector antenna pattern
                        for (int u = 0; u < NumberofRx; u++)
                        {
                            // The six-sector gain at the LOS arrival angle is identical for every
                            // Rx element.
                            double SixSectAntGain = SixSectorAntennaGain(LOSAoA);
                            Polar_MatchRx[u, 0] = new Complex(SixSectAntGain*Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                            Polar_MatchRx[u, 1] = new Complex(SixSectAntGain*Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                            for (int v = 0; v < NumberofAoA; v++)
                            {
                                double SixSectAntGainFARay = SixSectorAntennaGain(AoAVector[v]);
                                SpaceAntPat_Rx[u, v, 0] = new Complex(SixSectAntGainFARay * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = new Complex(SixSectAntGainFARay * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[u].Polarization / 180 * Math.PI), 0);
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                        }
                        break;
                    case 3:       //Custom Antenna Pattern
                        for (int u = 0; u < NumberofRx; u++)
                        {
                            for (int v = 0; v < NumberofAoA; v++)
                            {
                                // Row v*Len_Int of each Rx InputPattern matches arrival angle -180
                                // + v*Len_Int degrees.
                                SpaceAntPat_Rx[u, v, 0] = InputEmulator.AntennaConfiguration.RxAntennas[u].InputPattern[v * Len_Int, 0];
                                SpaceAntPat_ConjRx[u, v, 0] = Complex.conj(SpaceAntPat_Rx[u, v, 0]);
                                SpaceAntPat_Rx[u, v, 1] = InputEmulator.AntennaConfiguration.RxAntennas[u].InputPattern[v * Len_Int, 1];
                                SpaceAntPat_ConjRx[u, v, 1] = Complex.conj(SpaceAntPat_Rx[u, v, 1]);
                            }
                            // Same bracketing of the LOS angle as the Tx branch, including the
                            // off-grid defaults.
                            int Min1 = 0, Min2 = NumberofAoA - 1;
                            for (int v = 0; v < NumberofAoA; v++)
                            {
                                if (AoAVector[v] <= LOSAoA)
                                    Min1 = v;
                            }
                            for (int v = (NumberofAoA - 1); v >= 0; v--)
                            {
                                if (AoAVector[v] >= LOSAoA)
                                    Min2 = v;
                            }
                            // Past the last grid angle both indexes equal NumberofAoA-1, so the
                            // following branch reassigns the same sample.
                            if (LOSAoA > AoAVector[NumberofAoA - 1])
                            {
                                Polar_MatchRx[u, 0] = SpaceAntPat_Rx[u, NumberofAoA - 1, 0];
                                Polar_MatchRx[u, 1] = SpaceAntPat_Rx[u, NumberofAoA - 1, 1];
                            }
                            if (Min1 == Min2)
                            {
                                Polar_MatchRx[u, 0] = SpaceAntPat_Rx[u, Min1, 0];
                                Polar_MatchRx[u, 1] = SpaceAntPat_Rx[u, Min1, 1];
                            }
                            else
                            {
                                double Gain1 = Complex.mag(SpaceAntPat_Rx[u, Min1, 0]);
                                double Gain2 = Complex.mag(SpaceAntPat_Rx[u, Min2, 0]);
                                double Phase1 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min1, 0]), Complex.real(SpaceAntPat_Rx[u, Min1, 0]));
                                double Phase2 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min2, 0]), Complex.real(SpaceAntPat_Rx[u, Min2, 0]));
                                // Unwraps Phase2 so the interpolation takes the shorter arc.
                                if (Phase2 - Phase1 > Math.PI)
                                    Phase2 = Phase2 - 2 * Math.PI;
                                else if (Phase2 - Phase1 < -Math.PI)
                                    Phase2 = Phase2 + 2 * Math.PI;
                                // Same linear fraction between the two bracketing grid angles.
                                double Gain = Gain1 + (LOSAoA - AoAVector[Min1]) / (AoAVector[Min2] - AoAVector[Min1]) * (Gain2 - Gain1);
                                double Phase = Phase1 + (LOSAoA - AoAVector[Min1]) / (AoAVector[Min2] - AoAVector[Min1]) * (Phase2 - Phase1);
                                Polar_MatchRx[u, 0] = new Complex(Gain * Math.Cos(Phase), Gain * Math.Sin(Phase));

                                double Gain3 = Complex.mag(SpaceAntPat_Rx[u, Min1, 1]);
                                double Gain4 = Complex.mag(SpaceAntPat_Rx[u, Min2, 1]);
                                double Phase3 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min1, 1]), Complex.real(SpaceAntPat_Rx[u, Min1, 1]));
                                double Phase4 = Math.Atan2(Complex.imag(SpaceAntPat_Rx[u, Min2, 1]), Complex.real(SpaceAntPat_Rx[u, Min2, 1]));
                                // Unwraps Phase4 the same way for component 1.
                                if (Phase4 - Phase3 > Math.PI)
                                    Phase4 = Phase4 - 2 * Math.PI;
                                else if (Phase4 - Phase3 < -Math.PI)
                                    Phase4 = Phase4 + 2 * Math.PI;
                                double Gain5 = Gain3 + (LOSAoA - AoAVector[Min1]) / (AoAVector[Min2] - AoAVector[Min1]) * (Gain4 - Gain3);
                                double Phase5 = Phase3 + (LOSAoA - AoAVector[Min1]) / (AoAVector[Min2] - AoAVector[Min1]) * (Phase4 - Phase3);
                                Polar_MatchRx[u, 1] = new Complex(Gain5 * Math.Cos(Phase5), Gain5 * Math.Sin(Phase5));
                            }

                        }
                        break;
                }

                double[][] PAS = new double[NumberofPaths][];


                // Spectrum settings for the receive side.
                PowerAngularSpectrum PAS_Rx = InputEmulator.PASRx;

                // XPR of path 0 again gives weight pairs summing to 1, so s1 below reduces to s11
                // + s12.
                double Xref = -InputEmulator.Channels[0, 0].Paths[0].XPR;
                double PParra = 1.0 / (1.0 + Math.Pow(10, Xref / 10));
                double PPer = 1.0 / (1.0 + Math.Pow(10, Xref / 10));
                double PPera = Math.Pow(10, Xref / 10) / (1.0 + Math.Pow(10, Xref / 10));
                double PPar = Math.Pow(10, Xref / 10) / (1.0 + Math.Pow(10, Xref / 10));
                for (int u = 0; u < NumberofPaths; u++)
                {
                    // Mean arrival angle in radians is passed to PASCal with the degree grid, as
                    // in the Tx branch.
                    double AverageAoA = InputEmulator.Channels[0, 0].Paths[u].AverageAoA * Math.PI / 180;
                    double PathASofAoA = InputEmulator.Channels[0, 0].Paths[u].PathASofAoA;
                    PAS[u] = new double[NumberofAoA];
                    PASCal(out PAS[u], PathASofAoA, AverageAoA, PAS_Rx, AoAVector, NumberofAoA);
                    // Each path's arrival spectrum is normalized to unit sum.
                    double SumofPAS = 0;
                    for (int v = 0; v < NumberofAoA; v++)
                    {
                        SumofPAS += PAS[u][v];
                    }
                    for (int v = 0; v < NumberofAoA; v++)
                    {
                        PAS[u][v] = PAS[u][v] / SumofPAS;
                    }
                }




                /***************************Correlation Matrix for Antenna Link*************************/
                Complex s1 = new Complex(0, 0), s11 = new Complex(0, 0);
                Complex s2 = new Complex(0, 0);
                Complex s12 = new Complex(0, 0);
                Complex[] s22 = new Complex[NumberofPaths];

                // Upper-triangle pairs only; mirrored below.
                for (int Num_AntEle1 = 0; Num_AntEle1 < NumberofRx; Num_AntEle1++)
                {
                    for (int Num_AntEle2 = Num_AntEle1; Num_AntEle2 < NumberofRx; Num_AntEle2++)
                    {
                        int Eles = Num_AntEle1;
                        int Eled;

                        Eled = Num_AntEle2;

                        double[] ArraySteps = new double[NumberofAoA];        //Array steps vector

                        // Custom Rx pattern with phase center enabled removes the geometric phase
                        // term.
                        if (RxAntennaPattern == 3 && InputEmulator.AntennaConfiguration.RxPhaseCenterFlag == true) //Antenna type is Custom and Phase Center is enabled
                        {
                            for (int u = 0; u < NumberofAoA; u++)
                            {
                                ArraySteps[u] = 0;
                            }
                        }
                        else                           //For non-custom antenna pattern and the custom pattern without phase center
                        {
                            // Rx element separation and bearing from element Eles to element Eled
                            // feed the same projected-distance step.
                            double XDiff = InputEmulator.AntennaConfiguration.RxAntennas[Eled].XCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[Eles].XCoordinate;
                            double YDiff = InputEmulator.AntennaConfiguration.RxAntennas[Eled].YCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[Eles].YCoordinate;
                            double DiffArraySteps = Math.Sqrt(XDiff * XDiff + YDiff * YDiff);
                            double ArrayPar = Math.Atan2(YDiff, XDiff);
                            for (int u = 0; u < NumberofAoA; u++)
                            {
                                ArraySteps[u] = DiffArraySteps * Math.Sin(ArrayPar + AoAVector[u] * Math.PI / 180);
                            }

                        }

                        // Fresh accumulators per pair keep stored matrix entries independent.
                        for (int u = 0; u < NumberofPaths; u++)
                        {
                            s22[u] = new Complex(0, 0);
                        }

                        for (int u = 0; u < NumberofAoA; u++)
                        {
                            // Names are swapped relative to the Tx branch, but the product is
                            // still pattern(Eles)·conj(pattern(Eled)).
                            Complex RxSpaGain_a = SpaceAntPat_Rx[Eles, u, 0];
                            Complex RxSpaGain_b = SpaceAntPat_Rx[Eles, u, 1];
                            Complex TxSpaGain_a = SpaceAntPat_ConjRx[Eled, u, 0];
                            Complex TxSpaGain_b = SpaceAntPat_ConjRx[Eled, u, 1];

                            s11.dReal = RxSpaGain_a.dReal * TxSpaGain_a.dReal - RxSpaGain_a.dImag * TxSpaGain_a.dImag;
                            s11.dImag = RxSpaGain_a.dReal * TxSpaGain_a.dImag + RxSpaGain_a.dImag * TxSpaGain_a.dReal;

                            s12.dReal = RxSpaGain_b.dReal * TxSpaGain_b.dReal - RxSpaGain_b.dImag * TxSpaGain_b.dImag;
                            s12.dImag = RxSpaGain_b.dReal * TxSpaGain_b.dImag + RxSpaGain_b.dImag * TxSpaGain_b.dReal;

                            s1.dReal = s11.dReal * PParra + s11.dReal * PPera + s12.dReal * PPar + s12.dReal * PPer;
                            s1.dImag = s11.dImag * PParra + s11.dImag * PPera + s12.dImag * PPar + s12.dImag * PPer;

                            // Converts the projected distance to a phase of -2π per coordinate
                            // unit.
                            ArraySteps[u] = -2 * Math.PI * ArraySteps[u];
                            Complex ArrayStep = new Complex(0, 0);

                            ArrayStep.dReal = Math.Cos(ArraySteps[u]);
                            ArrayStep.dImag = Math.Sin(ArraySteps[u]);

                            s2.dReal = s1.dReal * ArrayStep.dReal - s1.dImag * ArrayStep.dImag;
                            s2.dImag = s1.dReal * ArrayStep.dImag + s1.dImag * ArrayStep.dReal;
                            // Accumulates the rotated product into every path with that path's
                            // arrival-spectrum weight.
                            for (int v = 0; v < NumberofPaths; v++)
                            {
                                double PASin = PAS[v][u];
                                s22[v].dReal += s2.dReal * PASin;
                                s22[v].dImag += s2.dImag * PASin;
                            }

                        }
                        for (int u = 0; u < NumberofPaths; u++)
                        {
                            ACTRx[u][Num_AntEle1, Num_AntEle2] = s22[u];
                        }
                        // Conjugate mirror keeps each Rx correlation matrix Hermitian.
                        if (Num_AntEle2 > Num_AntEle1)
                        {
                            for (int u = 0; u < NumberofPaths; u++)
                            {
                                ACTRx[u][Num_AntEle2, Num_AntEle1] = Complex.conj(s22[u]);
                            }
                        }
                    }

                }

                /****************************************************************************************************/

                //Arguments of the LOS component
                for (int u = 0; u < NumberofRx; u++)
                {
                    // LOS power per Rx element across both polarization components.
                    LOSArgRx[u] = Complex.mag(Polar_MatchRx[u, 0] * Complex.conj(Polar_MatchRx[u, 0])) + Complex.mag(Polar_MatchRx[u, 1] * Complex.conj(Polar_MatchRx[u, 1]));
                }


                double[] Gain1CellCenter = new double[NumberofRx];
                for (int u = 0; u < NumberofRx; u++)
                {
                    Gain1CellCenter[u] = 0;
                }


                double[] PathLoss = new double[NumberofPaths];
                double[] PathLossLinear = new double[NumberofPaths];
                double PLTotal = 0;
                for (int u = 0; u < NumberofPaths; u++)
                {
                    // Loss and fading data again come from InputEmulator_Copy, which must hold at
                    // least NumberofPaths paths.
                    PathLoss[u] = InputEmulator_Copy.Channels[0, 0].Paths[u].Loss;

                    // Path losses are converted to linear and normalized to unit sum.
                    PathLossLinear[u] = Math.Pow(10, PathLoss[u] / 10);
                    PLTotal += PathLossLinear[u];
                }
                for (int u = 0; u < NumberofPaths; u++)
                {
                    PathLossLinear[u] = PathLossLinear[u] / PLTotal;
                }



                for (int u = 0; u < NumberofPaths; u++)      //Assuming NumberofCluster not changed
                {
                    for (int v = 0; v < NumberofRx; v++)
                    {
                        // Non-Rician paths contribute the magnitude of the diagonal correlation
                        // entry only.
                        if ((InputEmulator_Copy.Channels[0, 0].Paths[u].FadingType != FadingType.Rician))
                        {
                            Gain1CellCenter[v] =
                                Complex.mag(ACTRx[u][v, v]) * PathLossLinear[u] + Gain1CellCenter[v];

                        }
                        else
                        {
                            // Linear Rician factor splits power into K/(K+1) for LOS and 1/(K+1)
                            // for diffuse.
                            double K_Ric = Math.Pow(10, InputEmulator_Copy.Channels[0, 0].Paths[u].RicianFactor / 10);

                            Gain1CellCenter[v] = Gain1CellCenter[v] + 1 / (K_Ric + 1) * Complex.mag(ACTRx[u][v, v]) * PathLossLinear[u]
                                + K_Ric / (1 + K_Ric) * LOSArgRx[v] * PathLossLinear[u];
                        }
                    }
                }




                double Gain1CellCenterTotal = 0;
                for (int u = 0; u < NumberofRx; u++)
                {
                    Gain1CellCenterTotal = Gain1CellCenter[u] + Gain1CellCenterTotal;
                }

                // Mean over Rx elements; isotropic elements give 1 here as in the Tx branch.
                OneSideAntennaGain_linear = Gain1CellCenterTotal / NumberofRx;
            }
            // Returns 1 unless one of the two branches replaced it.
            return OneSideAntennaGain_linear;
        }
    }
}
