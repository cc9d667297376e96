/*
 * Builds and fills a working copy of the emulator input, InputEmulator_Copy, with per-channel and
 * per-path defaults. ModelCalculation then turns that copy into a new FadingModelOutputEmulator
 * with correlation matrices, power imbalances and antenna-gain ratios, and stores it in
 * OutputEmulator. The virtual entry points here only log and hand back the fields they hold. The
 * numeric helpers are an in-place complex Cholesky, an eigen-based matrix square root over a
 * Hermitian eigen solver, a 1-based Jacobi solver and a Kronecker product. The angular part fits
 * power angular spectrum widths to target spreads, condenses subpaths into per-path loss, mean
 * angles and spreads, and integrates spectrum times antenna gain over a full turn to get complex
 * correlation coefficients. ModelCalculation reads Channels, their paths and AntennaConfiguration
 * from InputEmulator_Copy, so these must be filled first, for example by LoadDefaultChannels.
 */
using System;
using Agilent.WelvoTix.Apps.Fading.MimoChannelModel.LA;
using Agilent.WelvoTix.Apps.Fading.MimoChannelModel.MatrixMath;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    public partial class ClassChannelModel
    {
        #region  ********************** Class Private Constant ********************* //
        /// <summary>Private Constant SpeedOfLight</summary>
        protected const double SpeedOfLight = 2.99792458E+8;

        #endregion

        /// <summary>Input</summary>
        protected FadingModelInputEmulator InputEmulator_Copy;
        protected FadingModelInputMIMOOTAEmulator OTAInputEmulator_Copy;

        /// <summary>Output</summary>
        protected FadingModelOutputEmulator OutputEmulator;
        /// <summary>ClassInnerInputParaInterface csInnerInputParaInterface used for class inner variable type translation</summary>
        protected ClassInnerInputParaInterface csInnerInputParaInterface;
        /// <summary>ClassInnerOutputParaInterface csInnerOutputParaInterface used for class inner variable type translation</summary>
        protected ClassInnerOutputParaInterface csInnerOutputParaInterface;
        /// <summary>ClassErrorMessage csErrorMessge used for class error output</summary>
        protected ClassErrorMessage csErrorMessge;

        /// <summary>
        /// The base version only hands back a new, empty ClassErrorMessage and leaves the ref input
        /// exactly as it was passed.
        /// </summary>
        public virtual void ModelPreDefineParaLoad(ref FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            csErrorMessageOut = new ClassErrorMessage();
        }

        /// <summary>
        /// Same as the other overload, for the MIMO OTA input type: the out message is created
        /// empty and nothing else changes.
        /// </summary>
        public virtual void ModelPreDefineParaLoad(ref FadingModelInputMIMOOTAEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            csErrorMessageOut = new ClassErrorMessage();
        }
        /// <summary>
        /// The base version does not read its input parameter. It returns whatever OutputEmulator
        /// currently holds, which stays null on this instance until ModelCalculation has assigned
        /// it.
        /// </summary>
        public virtual FadingModelOutputEmulator ModelImplementation(FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            System.Console.WriteLine("Progress in ClassChannelModel::ModelImplementation()");
            csErrorMessageOut = new ClassErrorMessage();

            return OutputEmulator;
        }
        /// <summary>
        /// OTA counterpart of the overload above: it logs, creates an empty error message and
        /// returns the current OutputEmulator without looking at the input.
        /// </summary>
        public virtual FadingModelOutputEmulator ModelImplementation(FadingModelInputMIMOOTAEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            System.Console.WriteLine("Progress in ClassChannelModel::ModelImplementation()");
            csErrorMessageOut = new ClassErrorMessage();
            return OutputEmulator;
        }
        /// <summary>
        /// Only logs and reports success; csInnerInputParaInterface is not touched here.
        /// </summary>
        protected virtual bool InitInnerInputParaInterface()
        {
            System.Console.WriteLine("Progress in ClassChannelModel::InitInnerInputParaInterface()");
            return true;
        }
        /// <summary>
        /// Returns the working copy field InputEmulator_Copy as it stands after whatever defaults
        /// and calculations have been applied to it.
        /// </summary>
        protected virtual FadingModelInputEmulator GetInputData()
        {
            System.Console.WriteLine("Progress in ClassChannelModel::GetInputData()");
            return InputEmulator_Copy;
        }
        /// <summary>
        /// Returns the csErrorMessge field as stored; nothing in this base code assigns it, so it
        /// may be null.
        /// </summary>
        protected virtual ClassErrorMessage GetErrorInfo()
        {
            System.Console.WriteLine("Progress in ClassChannelModel::GetErrorInfo()");
            return csErrorMessge;
        }
        /// <summary>
        /// Only logs and reports success; no defaults are actually loaded by the base version.
        /// </summary>
        protected virtual bool LoadModelDefaultParameters()
        {
            System.Console.WriteLine("Progress in ClassChannelModel::LoadModelDefaultParameters()");
            return true;
        }

        /// <summary>
        /// Builds Channels [Rx, Tx] when null (Frequency from ChannelFrequencies) and gives every
        /// channel whose path count differs nPathNumber new paths. Every path then gets an identity
        /// correlation matrix, power imbalances of 1, sized NumberofTx * NumberofRx, and the
        /// None model's defaults of the fields no standard sets. The antenna configuration is
        /// built when null and then given the model's defaults.
        /// </summary>
        protected void LoadDefaultChannels(int nPathNumber)
        {
            // The counts come from the input's NumberofTx and NumberofRx, not from the size of any
            // existing Channels array. An existing array is reused as is and must be at least nRx
            // by nTx, or the indexing below throws.
            int nTx = InputEmulator_Copy.NumberofTx;
            int nRx = InputEmulator_Copy.NumberofRx;
            if (InputEmulator_Copy.Channels == null)
                InputEmulator_Copy.Channels = new FadingModelInputChannel[nRx, nTx];

            for (int i = 0; i < nRx; i++)
            {
                for (int j = 0; j < nTx; j++)
                {
                    // A channel is created only when its slot is empty. It then takes its
                    // Frequency from ChannelFrequencies[Rx, Tx], which must exist at that size.
                    // Channels already present keep their own Frequency.
                    if (InputEmulator_Copy.Channels[i, j] == null)
                        InputEmulator_Copy.Channels[i, j] = new FadingModelInputChannel() { Frequency = InputEmulator_Copy.ChannelFrequencies[i, j] };
                    // FromTx and ToRx are rewritten on every call, even for existing channels, so
                    // they always match the channel's position in the array.
                    InputEmulator_Copy.Channels[i, j].FromTx = j;
                    InputEmulator_Copy.Channels[i, j].ToRx = i;
                    // Paths of the right count are kept, so fields not reset below, such as Delay,
                    // Loss, FadingType or VehicleSpeed, survive. A count mismatch replaces every
                    // path with a new default object.
                    if (InputEmulator_Copy.Channels[i, j].Paths == null || InputEmulator_Copy.Channels[i, j].Paths.Length != nPathNumber)
                    {
                        InputEmulator_Copy.Channels[i, j].Paths = new FadingModelInputPath[nPathNumber];
                        for (int k = 0; k < nPathNumber; k++)
                            InputEmulator_Copy.Channels[i, j].Paths[k] = new FadingModelInputPath();
                    }
                    foreach (FadingModelInputPath path in InputEmulator_Copy.Channels[i, j].Paths)
                    {
                        // Subchannels are counted as nTx * nRx. For 2 Tx and 2 Rx each path gets a
                        // 4x4 identity matrix and two arrays of four ones. These are overwritten
                        // even on kept paths, so earlier correlation input is lost.
                        path.CorrelationCoefficients = new Complex[nTx * nRx, nTx * nRx];
                        path.LOSPowerImbalance = new double[nTx * nRx];
                        path.NLOSPowerImbalance = new double[nTx * nRx];
                        for (int m = 0; m < nTx * nRx; m++)
                        {
                            path.LOSPowerImbalance[m] = path.NLOSPowerImbalance[m] = 1;
                            for (int n = 0; n < nTx * nRx; n++)
                                path.CorrelationCoefficients[m, n] = new Complex(m == n ? 1 : 0, 0);
                        }
                        // These fixed values are applied to every path, kept or new, replacing
                        // whatever the path held before.
                        path.PassingByCarsSpeed = 0;
                        path.PowerLineFrequency = 50;
                        path.RicianFactor = 0;
                        path.PhaseShift = 0;
                        path.UseLogNormal = false;
                        path.StandardDeviation = 10;
                        path.DecorrelationLength = 20;
                        path.UseFluorecent = false;
                    }
                }
            }

            // The configuration is built only when absent, with one default antenna per Tx and per
            // Rx. The array sizes of an existing configuration are not checked against nTx or nRx.
            if (InputEmulator_Copy.AntennaConfiguration == null)
            {
                InputEmulator_Copy.AntennaConfiguration = new FadingInputModelInputAntennaConfiguration();
                InputEmulator_Copy.AntennaConfiguration.TxAntennas = new FadingModelInputAntenna[nTx];
                InputEmulator_Copy.AntennaConfiguration.RxAntennas = new FadingModelInputAntenna[nRx];
                for (int i = 0; i < nTx; i++)
                    InputEmulator_Copy.AntennaConfiguration.TxAntennas[i] = new FadingModelInputAntenna();
                for (int i = 0; i < nRx; i++)
                    InputEmulator_Copy.AntennaConfiguration.RxAntennas[i] = new FadingModelInputAntenna();
            }
            // Even a freshly built configuration goes through LoadDefaultAntennaConfiguration, and
            // its return value replaces the field. The caller therefore always sees that method's
            // result, not the objects created just above.
            InputEmulator_Copy.AntennaConfiguration = LoadDefaultAntennaConfiguration(InputEmulator_Copy);
        }

        /// <summary>
        /// Builds OutputEmulator from InputEmulator_Copy. It works out correlation, power imbalance
        /// and gain once for all subchannels, then copies them into every [Rx, Tx] channel and
        /// path.
        /// bCorrelated is false when the model's Rx or Tx antenna pattern is Uncorrelated.
        /// </summary>
        protected void ModelCalculation(bool bCorrelated)
        {
            // Output from any earlier call is dropped; each run starts from a new output object.
            OutputEmulator=new FadingModelOutputEmulator();
            System.Console.WriteLine("Progress in ClassChannelModel::ModelCalculation()");
            // Antenna counts are read from the Channels array dimensions, [Rx, Tx], not from
            // NumberofTx and NumberofRx, so the shape of Channels decides the output shape.
            int iTxAntNum = InputEmulator_Copy.Channels.GetLength(1);
            int iRxAntNum = InputEmulator_Copy.Channels.GetLength(0);
            int iSubChannelNum = iTxAntNum * iRxAntNum;
            //Format OutputEmulator
            OutputEmulator = new FadingModelOutputEmulator();
            OutputEmulator.Channels = new FadingModelOutputChannel[iRxAntNum, iTxAntNum];
            // The path count for all scratch arrays comes from channel [0,0]. Later loops index
            // those arrays with each channel's own count, so no channel may have more paths than
            // channel [0,0].
            int iPathNum = InputEmulator_Copy.Channels[0, 0].Paths.Length;
            int ii, ii_MIMOChannel, ii_TxAnt, ii_RxAnt, ii_path, jj_MIMOChannel, jj_TxAnt, jj_RxAnt, kk_TxAnt, kk_RxAnt;
            bool FlagofEqual;
            //MIMOCorrelationCoefficients is a Iteration_NumberOfPaths*1 cell. Each cell is also TotalNumOfSubChannel*TotalNumOfSubChannel cell.
            Complex[][,] MIMOCorrelationCoefficients = new Complex[iPathNum][,];
            for (ii = 0; ii < iPathNum; ii++)
            {
                MIMOCorrelationCoefficients[ii] = new Complex[iSubChannelNum, iSubChannelNum];
            }
            double[,] LOSPowerImbalance, NLOSPowerImbalance;
            double[,,] PhaseShift;
            double[] ChannelGain = new double[iSubChannelNum];
            LOSPowerImbalance = new double[iPathNum, iSubChannelNum];
            NLOSPowerImbalance = new double[iPathNum, iSubChannelNum];
            double MIMOPowerGain, SingleAntennaPowerGain, MIMOPowerGain_Max, MIMOPowerGain_Min, MIMOPowerGain_RefrencePosition;
            // Indexed [subchannel, path, rotation step]. The two search arrays are overwritten
            // only when MIMOAntennaGainSearch is on. Otherwise they stay zero and are never read,
            // because the copy loop writes 1.0 instead.
            double[,,] MIMOPowerGain_SearchNum = new double[iSubChannelNum, iPathNum, InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum];
            double[,,] MIMOPowerGain_RefrencePosition_SearchNum = new double[iSubChannelNum, iPathNum, InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum];
            // Both branches give one correlation matrix per path plus [path, subchannel] NLOS and
            // LOS imbalance tables and a [path, Rx, Tx] phase table. The copy loop below expects
            // exactly these shapes.
            if (bCorrelated)
            {
                MIMOCorrelationCoefficients = this.NLOSCorrelationCalculation(InputEmulator_Copy, out NLOSPowerImbalance);
                LOSPowerImbalance = LOSPowerImbalanceCalculation(InputEmulator_Copy, out PhaseShift);
            }
            else
            {
                //The correlation coefficients will be set by outside, if the antenna elements pattern is set to "Uncorrelated".
                MIMOCorrelationCoefficients = this.UncorrelatedNLOSCorrelationCalculation(InputEmulator_Copy, out NLOSPowerImbalance);
                LOSPowerImbalance = this.UncorrelatedLOSPowerImbalanceCalculation(InputEmulator_Copy, out PhaseShift);
            }
            // The stored MIMO gain is a ratio against the one-sided single-antenna gain. A zero
            // denominator gives Infinity or NaN under double arithmetic rather than an exception.
            MIMOPowerGain = this.MIMOAntennaGainCalculation(InputEmulator_Copy, NLOSPowerImbalance, LOSPowerImbalance, out ChannelGain);
            SingleAntennaPowerGain = this.OneSideAntennaGainCalculation(InputEmulator_Copy);
            OutputEmulator.MIMOAntennaGain = MIMOPowerGain / SingleAntennaPowerGain;
            //if search antenna gain is enabled, calculation every possible MIMO antenna gain
            if (InputEmulator_Copy.AntennaConfiguration.MIMOAntennaGainSearch == true)
            {
                MIMOPowerGain_RefrencePosition = AntennaGainRange(InputEmulator_Copy, out MIMOPowerGain_Max, out MIMOPowerGain_Min, out MIMOPowerGain_SearchNum, out MIMOPowerGain_RefrencePosition_SearchNum);
                OutputEmulator.MaxMIMOAntennaGain = MIMOPowerGain_Max / SingleAntennaPowerGain;
                OutputEmulator.MinMIMOAntennaGain = MIMOPowerGain_Min / SingleAntennaPowerGain;
                OutputEmulator.ReferenceMIMOAntennaGain = MIMOPowerGain_RefrencePosition / SingleAntennaPowerGain;
            }
            else
            {
                OutputEmulator.MaxMIMOAntennaGain = MIMOPowerGain / SingleAntennaPowerGain;
                OutputEmulator.MinMIMOAntennaGain = MIMOPowerGain / SingleAntennaPowerGain;
                OutputEmulator.ReferenceMIMOAntennaGain = MIMOPowerGain / SingleAntennaPowerGain;
            }
            //Transfer Models
            for (ii_RxAnt = 0; ii_RxAnt < iRxAntNum; ii_RxAnt++)
            {
                for (ii_TxAnt = 0; ii_TxAnt < iTxAntNum; ii_TxAnt++)
                {
                    iPathNum = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths.Length;
                    OutputEmulator.Channels[ii_RxAnt, ii_TxAnt] = new FadingModelOutputChannel();
                    OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths = new FadingModelOutputPath[iPathNum];
                    // ChannelGain is flattened Tx-major with Rx running fastest. With 2 Rx,
                    // channel [Rx 1, Tx 2] reads index 2*2+1 = 5.
                    OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].ChannelPowerGain = ChannelGain[ii_TxAnt * iRxAntNum + ii_RxAnt];
                    //Load the VariationFilter information from the input model
                    for (ii_path = 0; ii_path < iPathNum; ii_path++)
                    {
                        // The flag is decided per path index. It stays true only if that path is
                        // enabled in every subchannel and every pair of subchannels agrees on
                        // fading type, Rayleigh method, delay, speed, Doppler, mean angles and
                        // log-normal settings, compared with exact equality. It does not depend on
                        // the current Rx/Tx, so every channel gets the same verdict for a given
                        // path.
                        FlagofEqual = true;
                        for (ii_MIMOChannel = 0; ii_MIMOChannel < iSubChannelNum; ii_MIMOChannel++)
                        {
                            if (FlagofEqual == false)
                                break;
                            // Starting jj at ii includes each subchannel paired with itself, which
                            // checks PathEnable on every subchannel. Equality is symmetric, so the
                            // upper triangle covers all pairs.
                            for (jj_MIMOChannel = ii_MIMOChannel; jj_MIMOChannel < iSubChannelNum; jj_MIMOChannel++)
                            {
                                if (FlagofEqual == false)
                                    break;
                                // This decodes a subchannel index Rx-major: with 2 Tx, index 3
                                // maps to Rx 1, Tx 1 and index 2 to Rx 1, Tx 0. Every pair is
                                // visited, so the outcome does not depend on the ordering chosen.
                                kk_RxAnt = ii_MIMOChannel / iTxAntNum;
                                kk_TxAnt = ii_MIMOChannel - kk_RxAnt * iTxAntNum;
                                jj_RxAnt = jj_MIMOChannel / iTxAntNum;
                                jj_TxAnt = jj_MIMOChannel - jj_RxAnt * iTxAntNum;
                                FlagofEqual = FlagofEqual && InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].PathEnable;
                                FlagofEqual = FlagofEqual && InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].PathEnable;
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].FadingType == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].FadingType);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].RayleighGenerationMethod == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].RayleighGenerationMethod);
                                // Delays and the other doubles are compared with ==, so values
                                // that differ only by rounding count as different and force the
                                // identity matrix below.
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].Delay == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].Delay);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].VehicleSpeed == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].VehicleSpeed);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].DopplerFrequency == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].DopplerFrequency);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].AverageAoA == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].AverageAoA);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].AverageAoD == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].AverageAoD);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].UseLogNormal == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].UseLogNormal);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].StandardDeviation == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].StandardDeviation);
                                FlagofEqual = FlagofEqual && (InputEmulator_Copy.Channels[kk_RxAnt, kk_TxAnt].Paths[ii_path].DecorrelationLength == InputEmulator_Copy.Channels[jj_RxAnt, jj_TxAnt].Paths[ii_path].DecorrelationLength);
                            }
                        }

                        //initial the output antenna model
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path] = new FadingModelOutputPath();
                        // Per-path settings are copied field by field from the input path at the
                        // same [Rx, Tx, path] position.
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].AverageAoA = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].AverageAoA;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].AverageAoD = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].AverageAoD;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].DecorrelationLength = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].DecorrelationLength;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].Delay = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].Delay;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].DopplerFrequency = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].DopplerFrequency;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].FadingType = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].FadingType;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].FluorecentInfluenceParameters = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].FluorecentInfluenceParameters;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].GaussianDeviation = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].GaussianDeviation;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSAoA = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSAoA;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].Loss = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].Loss;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NumberofSubpath = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NumberofSubpath;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PassingByCarsSpeed = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PassingByCarsSpeed;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PathASofAoA = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PathASofAoA;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PathASofAoD = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PathASofAoD;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PowerLineFrequency = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PowerLineFrequency;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].RayleighGenerationMethod = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].RayleighGenerationMethod;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].RicianFactor = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].RicianFactor;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].StandardDeviation = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].StandardDeviation;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].UseFluorecent = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].UseFluorecent;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].UseLogNormal = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].UseLogNormal;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].VehicleSpeed = InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].VehicleSpeed;
                        //Load the VariationFilter information from the input model
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients = new Complex[iSubChannelNum, iSubChannelNum];
                        // Only the input copy is resized here, to a zero matrix when missing or of
                        // the wrong size. The output matrix below is built from
                        // MIMOCorrelationCoefficients, not from these entries.
                        if (InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients == null)
                        {
                            InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients = new Complex[iSubChannelNum, iSubChannelNum];
                        }
                        else if ((InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients.GetLength(0) != iSubChannelNum) || (InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients.GetLength(1) != iSubChannelNum))
                        {
                            InputEmulator_Copy.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients = new Complex[iSubChannelNum, iSubChannelNum];
                        }
                        // Every channel receives the same matrix for a given path index, because
                        // neither branch depends on ii_RxAnt or ii_TxAnt.
                        for (ii_MIMOChannel = 0; ii_MIMOChannel < iSubChannelNum; ii_MIMOChannel++)
                        {
                            for (jj_MIMOChannel = 0; jj_MIMOChannel < iSubChannelNum; jj_MIMOChannel++)
                            {
                                if (FlagofEqual == true)
                                {
                                    // Covariance is turned into correlation: element (i,j) is
                                    // divided by sqrt(C_ii) and sqrt(C_jj), giving a unit
                                    // diagonal. For C = [[4,2],[2,1]] the off-diagonal becomes
                                    // 2/2/1 = 1 and both diagonal entries become 1. A zero
                                    // diagonal entry leads to a division by zero.
                                    OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients[ii_MIMOChannel, jj_MIMOChannel] = MIMOCorrelationCoefficients[ii_path][ii_MIMOChannel, jj_MIMOChannel] / Complex.Sqrt(MIMOCorrelationCoefficients[ii_path][ii_MIMOChannel, ii_MIMOChannel]) / Complex.Sqrt(MIMOCorrelationCoefficients[ii_path][jj_MIMOChannel, jj_MIMOChannel]);
                                }
                                else
                                {
                                    // When the subchannels differ for this path, the path is given
                                    // an identity matrix, meaning no correlation between
                                    // subchannels.
                                    if (ii_MIMOChannel == jj_MIMOChannel)
                                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients[ii_MIMOChannel, jj_MIMOChannel] = new Complex(1.0,0.0);
                                    else
                                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].CorrelationCoefficients[ii_MIMOChannel, jj_MIMOChannel] = new Complex(0.0,0.0);
                                }
                            }
                        }
                        // The imbalance tables use the same Tx-major flattening as ChannelGain, so
                        // [Rx 1, Tx 2] with 2 Rx reads column 5.
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NLOSPowerImbalance = NLOSPowerImbalance[ii_path,ii_RxAnt + ii_TxAnt*iRxAntNum] ;
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSPowerImbalance = LOSPowerImbalance[ii_path,ii_RxAnt + ii_TxAnt*iRxAntNum];
                        // Both search arrays always have AntennaRotationSearchNum entries, whether
                        // or not searching is enabled.
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NLOSPowerImbalanceSearch = new double[InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum];
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSPowerImbalanceSearch = new double[InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum];
                        if (InputEmulator_Copy.AntennaConfiguration.MIMOAntennaGainSearch == true)
                        {
                            // ii_MIMOChannel is reused here as the rotation-step index.
                            // NLOSPowerImbalanceSearch takes the searched gains and
                            // LOSPowerImbalanceSearch takes the reference-position gains for this
                            // subchannel and path.
                            for (ii_MIMOChannel = 0; ii_MIMOChannel < InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum; ii_MIMOChannel++)
                            {
                                OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NLOSPowerImbalanceSearch[ii_MIMOChannel] = MIMOPowerGain_SearchNum[ii_RxAnt + ii_TxAnt * iRxAntNum, ii_path, ii_MIMOChannel];
                                OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSPowerImbalanceSearch[ii_MIMOChannel] = MIMOPowerGain_RefrencePosition_SearchNum[ii_RxAnt + ii_TxAnt * iRxAntNum, ii_path, ii_MIMOChannel];
                            }
                        }
                        else
                        {
                            // With search off, every rotation step gets a neutral factor of 1.0.
                            for (ii_MIMOChannel = 0; ii_MIMOChannel < InputEmulator_Copy.AntennaConfiguration.AntennaRotationSearchNum; ii_MIMOChannel++)
                            {
                                OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].NLOSPowerImbalanceSearch[ii_MIMOChannel] = 1.0;
                                OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].LOSPowerImbalanceSearch[ii_MIMOChannel] = 1.0;
                            }
                        }
                        // PhaseShift is indexed [path, Rx, Tx] directly, unlike the flattened
                        // imbalance arrays.
                        OutputEmulator.Channels[ii_RxAnt, ii_TxAnt].Paths[ii_path].PhaseShift = PhaseShift[ii_path, ii_RxAnt, ii_TxAnt];
                    }
                }
            }
        }

        #region   Matrix Calculation

        /// <summary>
        /// Cholesky's square root decomposition,which is the implementation of C# version of 
        /// Numerical recipes chol chap.2.9 from C++ version.
        /// If argument A is not square or not positive definite, the function would return false.
        /// Otherwise, the function would return True,which means the calculation succeeded.
        /// </summary>
        /// <param name="A"></param>
        /// <param name="N"></param>
        /// <param name="bFlag_UpperOrLower">The matrix A need to be decomposed into A=XT*X (True) or A=X*XT(False)
        /// X is upper triangle & XT is lower triagnle matrix (for True)
        /// X is lower triangle & XT is upper triagnle matrix (for False)</param>
        /// <returns></returns>
        public static bool CholeskyDecomposition(ref Complex[,] A, int N, bool bFlag_UpperOrLower)
        {
            // Only squareness is checked. N sets how much of A is processed and must not exceed
            // its size; entries beyond N are left as they were.
            if (A.GetLength(0) != A.GetLength(1))
            {
                return false;
            }
            int i, j, k;
            Complex p;

            // Upper form: row by row it builds X with A = X^H X, reading only A's upper triangle
            // and overwriting it in place. For A = [[4,2],[2,5]]: X00 = 2, X01 = 2/2 = 1, X11 =
            // sqrt(5 - 1) = 2.
            if (bFlag_UpperOrLower)
            {
                for (i = 0; i < N; i++)
                {
                    for (j = i; j < N; j++)
                    {
                        p = A[i, j];
                        for (k = i - 1; k >= 0; k--)
                        {
                            p -= Complex.conj(A[k, i]) * A[k, j];
                        }
                        if (i == j)
                        {
                            // Only the real part of the pivot is tested and used, so an imaginary
                            // part on the diagonal is ignored. On failure A is returned partly
                            // overwritten.
                            if (Complex.real(p) <= 0)
                            {
                                return false;
                            }

                            A[i, i] = new Complex(Math.Sqrt(Complex.real(p)), 0);
                        }
                        else
                        {
                            A[i, j] = p / A[i, i];
                        }

                    }
                }
                // The strictly lower part still holds the caller's input, so it is zeroed to leave
                // a clean upper-triangular factor.
                for (i = 0; i < N; i++)
                {
                    for (j = 0; j < i; j++)
                    {
                        A[i, j] = new Complex(0, 0);
                    }
                }
            }
            else
            {
                // Lower form: builds L with A = L L^H, reading only the lower triangle and
                // dividing by the already computed diagonal L[j,j].
                for (i = 0; i < N; i++)
                {
                    for (j = 0; j <= i; j++)
                    {
                        p = A[i, j];
                        for (k = j - 1; k >= 0; k--)
                        {
                            p -= A[i, k] * Complex.conj(A[j, k]);
                        }
                        if (i == j)
                        {
                            if (Complex.real(p) <= 0)
                            {
                                return false;
                            }
                            A[i, i] = new Complex(Math.Sqrt(Complex.real(p)), 0);
                        }
                        else
                        {
                            A[i, j] = p / A[j, j];
                        }

                    }
                }
                // The untouched upper part is zeroed so that A holds only the lower-triangular
                // factor.
                for (i = 0; i < N; i++)
                {
                    for (j = i + 1; j < N; j++)
                    {
                        A[i, j] = new Complex(0, 0);
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// Square Root Decomposition
        /// </summary>
        /// <param name="A"></param>
        /// <returns></returns>
        public static bool SquareRootDecomposition(ref Complex[,] A)
        {
            // Only squareness is checked; A is overwritten with the result only when every later
            // check passes.
            if (A.GetLength(0) != A.GetLength(1))
            {
                return false;
            }

            //-------------------------------------------Draft from AP -- Begin ---------------
            double[] lambda;
            int iN = A.GetLength(0);
            lambda = new double[iN];
            double[] deri = new double[iN];
            double[,] T = new double[iN, iN];
            Complex[,] U = new Complex[iN, iN];

            double DbLambdaMax = 0;

            AP.Complex[,] CA = new AP.Complex[iN, iN];
            AP.Complex[,] CU = new AP.Complex[iN, iN];

            for (int i = 0; i < iN; i++)
                for (int j = 0; j < iN; j++)
                {
                    CA[i, j].x = A[i, j].dReal;
                    CA[i, j].y = A[i, j].dImag;
                }

            // The input is copied into the eigen solver's complex type first. Eigenvalues arrive
            // in lambda and eigenvectors in CU; the solver's boolean result is not consulted.
            hmatrixevd(CA, iN, 1, true, ref lambda, ref CU);

            for (int i = 0; i < iN; i++)
            {
                deri[i] = lambda[i];

                // DbLambdaMax starts at 0, so if every eigenvalue is negative the tolerance below
                // becomes 0 and any negative eigenvalue causes a false return.
                if (DbLambdaMax < deri[i])
                    DbLambdaMax = deri[i];

                for (int j = 0; j < iN; j++)
                {
                    U[i, j] = new Complex(CU[i, j].x, CU[i, j].y);
                }

            }

            for (int i = 0; i < iN; i++)
            {
                // Negative eigenvalues are allowed only down to -1e-6 times the largest
                // eigenvalue, covering rounding noise. Those are clamped to 0 and the rest take
                // their square root, forming the diagonal T.
                if (deri[i] < 0 && deri[i] < -Math.Abs(DbLambdaMax) * 1e-6)
                    return false;

                if (deri[i] < 0)
                    deri[i] = 0;
                else
                    deri[i] = Math.Sqrt(deri[i]);

                for (int j = 0; j < iN; j++)
                {
                    T[i, j] = 0;
                }

                T[i, i] = deri[i];
            }

            Complex[,] Temp = new Complex[iN, iN];

            //Temp = UD

            for (int i = 0; i < iN; i++)
                for (int j = 0; j < iN; j++)
                {
                    Temp[i, j] = new Complex(0, 0);
                    for (int k = 0; k < iN; k++)
                        Temp[i, j] = Temp[i, j] + U[i, k] * T[k, j];
                }


            // A is rebuilt as U·sqrt(D)·Uᵀ, where Uᵀ is the plain transpose of the eigenvector
            // matrix, as A[i,j] = Σ Temp[i,k]·U[j,k]. For A = diag(4,9) with identity eigenvectors
            // the result is diag(2,3).
            for (int i = 0; i < iN; i++)
                for (int j = 0; j < iN; j++)
                {
                    A[i, j].dReal = 0;A[i, j].dImag=0;
                    for (int k = 0; k < iN; k++)
                        A[i, j] = A[i, j] + Temp[i,k] * U[j, k];
                }
            //-------------------------------------------Draft from AP -- End --------------------
            
            return true;

        }
        
        /// <summary>
        /// Eigenvalue decomposition for a Hermitian matrix
        /// </summary>
        /// <param name="a"></param>
        /// <param name="n"></param>
        /// <param name="zneeded"></param>
        /// <param name="isupper"></param>
        /// <param name="d"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        protected static bool hmatrixevd(AP.Complex[,] a, int n, int zneeded, bool isupper, ref double[] d, ref AP.Complex[,] z)
        {
            bool Result = false;
            AP.Complex[] tau = new AP.Complex[0];
            double[] e = new double[0];
            double[] work = new double[0];
            double[,] r = new double[0, 0];
            AP.Complex[,] q = new AP.Complex[0, 0];
            int i = 0;
            int j = 0;
            double v = 0;
            int k = 0;

            // The reduction takes a by ref, so it works on a clone.
            a = (AP.Complex[,])a.Clone();
            // Reduces a to tridiagonal form, leaving the main diagonal in d and the off-diagonal
            // in e.
            htridiagonal.hmatrixtd(ref a, n, isupper, ref tau, ref d, ref e);
            // When eigenvectors are wanted, Q is unpacked first and zneeded is switched to 2
            // before the tridiagonal solve. The real eigenvectors it returns in r are multiplied
            // by Q here.
            if (zneeded == 1)
            {
                htridiagonal.hmatrixtdunpackq(ref a, n, isupper, ref tau, ref q);
                zneeded = 2;
            }
            // d is passed by ref, and its contents after this call are what callers such as
            // SquareRootDecomposition read as eigenvalues.
            Result = MatrixMath.tdevd.smatrixtdevd(ref d, e, n, zneeded, ref r);
            if (Result & !(zneeded == 0))
            {
                work = new double[n - 1 + 1];
                z = new AP.Complex[n - 1 + 1, n - 1 + 1];
                //
                // Calculate Z = Q*R
                //
                for (i = 0; i <= n - 1; i++)
                {
                    for (j = 0; j <= n - 1; j++)
                    {
                        work[j] = 0;
                    }
                    for (j = 0; j <= n - 1; j++)
                    {
                        v = q[i, j].x;
                        for (k = 0; k <= n - 1; k++)
                        {
                            work[k] = work[k] + v * r[j, k];
                        }
                    }
                    for (j = 0; j <= n - 1; j++)
                    {
                        z[i, j].x = work[j];
                    }
                    for (j = 0; j <= n - 1; j++)
                    {
                        work[j] = 0;
                    }
                    for (j = 0; j <= n - 1; j++)
                    {
                        v = q[i, j].y;
                        for (k = 0; k <= n - 1; k++)
                        {
                            work[k] = work[k] + v * r[j, k];
                        }
                    }
                    for (j = 0; j <= n - 1; j++)
                    {
                        z[i, j].y = work[j];
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// The g and h arguments are overwritten at once, so whatever value the caller passes is
        /// ignored, and the caller's variables do not change. The pair a[i,j], a[k,l] is rotated
        /// using s and tau = s/(1+c).
        /// </summary>
        protected static void Rotate(double[,] a, int i, int j, int k, int l, double g, double h, double s, double tau)
        {
            g = a[i, j];
            h = a[k, l];

            a[i, j] = g - s * (h + g * tau);
            a[k, l] = h + s * (g - h * tau);
        }

        /// <summary>
        /// Jacobi eigenvalue decomposition of the symmetric matrix a (indices 1..n).
        /// The ith eigenvector of a is the ith column of v.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="n"></param>
        /// <param name="d"></param>
        /// <param name="v"></param>
        /// <param name="nrot"></param>
        /// <returns></returns>
        public static bool Jacobi(double[,] a, int n, double[] d, double[,] v, out int nrot)
        {
            // Indices run 1..n, so every array needs length n+1 with slot 0 unused. The strict
            // upper triangle of a is destroyed. d receives the eigenvalues and nrot the number of
            // rotations applied.
            int i, j, p, q;
            double g, h, t0, t1, tau, thresh, c, s;

            double[] b = new double[n + 1];
            double[] z = new double[n + 1];

            for (p = 1; p <= n; p++)
            {
                for (q = 1; q <= n; q++)
                {
                    v[p, q] = 0.0;
                }
                v[p, p] = 1.0;
            }
            // b holds the diagonal at the start of the sweep and z gathers this sweep's changes. d
            // is reset from b+z after each sweep to limit rounding drift.
            for (p = 1; p <= n; p++)
            {
                b[p] = d[p] = a[p, p];
                z[p] = 0;
            }

            nrot = 0;

            // At most 50 sweeps are run. The method returns true once the off-diagonal sum is
            // exactly 0 and false if that never happens.
            for (i = 1; i <= 50; i++)
            {
                t0 = 0;
                for (p = 1; p <= n - 1; p++)
                {
                    for (q = p + 1; q <= n; q++)
                    {
                        t0 += Math.Abs(a[p, q]);
                    }
                }

                if (t0 == 0)
                {
                    return true;
                }

                // The first three sweeps skip elements below 0.2·sum/n². Later sweeps rotate any
                // nonzero element.
                if (i < 4)
                    thresh = 0.2 * t0 / (n * n);
                else
                    thresh = 0;
                for (p = 1; p <= n - 1; p++)
                {
                    for (q = p + 1; q <= n; q++)
                    {
                        g = 100.0 * Math.Abs(a[p, q]);
                        // After four sweeps, an element that is negligible next to both diagonal
                        // entries, even when scaled by 100, is set to 0 without a rotation.
                        if ((i > 4) && ((double)(Math.Abs(d[p]) + g) == (double)Math.Abs(d[p]))
                            && ((double)(Math.Abs(d[q]) + g) == (double)Math.Abs(d[q])))
                        {
                            a[p, q] = 0;
                        }
                        else
                            if (Math.Abs(a[p, q]) > thresh)
                            {
                                h = d[q] - d[p];
                                // If h dwarfs a[p,q], the tangent is taken as a[p,q]/h. This test
                                // is made in single precision.
                                if ((float)(Math.Abs(h) + g) == 
                                    (float)Math.Abs(h))
                            {
                                t0 = a[p, q] / h;
                            }
                            else
                            {
                                // Picks the smaller-root tangent. For a = [[2,1],[1,2]]: h = 0, t1
                                // = 0, t0 = 1, c = s = 1/sqrt(2), and d becomes 1 and 3.
                                t1 = 0.5 * h / a[p, q];
                                t0 = 1 / (Math.Abs(t1) + Math.Sqrt(1 + t1 * t1));
                                if (t1 < 0)
                                    t0 = -t0;
                            }

                            c = 1.0 / Math.Sqrt(1 + t0 * t0);

                            s = t0 * c;
                            tau = s / (1.0 + c);

                            h = t0 * a[p, q];

                            z[p] -= h;
                            z[q] += h;

                            d[p] -= h;

                            d[q] += h;

                            a[p, q] = 0.0;

                            // The three loops split the rows and columns of p and q by position so
                            // that only the upper triangle of a is touched.
                            for (j = 1; j <= p - 1; j++)
                            {
                                Rotate(a, j, p, j, q, g, h, s, tau);
                            }
                            for (j = p + 1; j <= q - 1; j++)
                            {
                                Rotate(a, p, j, j, q, g, h, s, tau);
                            }
                            for (j = q + 1; j <= n; j++)
                            {
                                Rotate(a, p, j, q, j, g, h, s, tau);
                            }
                            for (j = 1; j <= n; j++)
                            {
                                // Eigenvectors are kept as the columns of v
                                Rotate(v, j, p, j, q, g, h, s, tau);
                            }
                            ++nrot;
                        }
                    }
                }
                for (p = 1; p <= n; p++)
                {
                    b[p] += z[p];

                    d[p] = b[p];

                    z[p] = 0;
                }
            }
            return false;
            }

        
        /// <summary>
        /// Kronecker product of A and B
        /// </summary>
        /// <param name="A"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        protected Complex[,] KroneckerProduct(Complex[,] A, Complex[,] B)
        {
            Complex[,] C;

            // The result has m·p rows and n·q columns, with C[i·p+x, j·q+y] = A[i,j]·B[x,y]. For
            // 2x2 A and 3x3 B, A[1,0]·B[2,1] lands at C[5,1].
            int m = A.GetLength(0);
            int n = A.GetLength(1);
            int p = B.GetLength(0);
            int q = B.GetLength(1);


            C = new Complex[m * p, n * q];
            for (int i = 0; i < m; i++)
                for (int j = 0; j < n; j++)
                    for (int x = 0; x < p; x++)
                        for (int y = 0; y < q; y++)
                            C[i * p + x, j * q + y] = A[i, j] * B[x, y];

            return C;

        }

        #endregion
        
        
	    #region Power Angular spectrum
        /// <summary>
        ///  This method is to sovel Eq. 2.6-31 and Eq. 2.6-27/2.6-28 to get the calculated Sigma.
        /// </summary>
        /// <param name="Q"></param>
        /// <param name="sigma_deg">Output calculation result - Standard Deviation Sigma</param>
        /// <param name="number_clusters">The number of clusters in a MPC</param>
        /// <param name="power_lin">Average power of each sub-DoA of clusters - Q_n^X(i_(n,X))</param>
        /// <param name="AS_deg">Given target standard deviation (angular spread) of each cluster - sigma_XX_phi</param>
        /// <param name="delta_phi_deg">Defined Maximum DoA of a cluster - delta_phi_(n,X)(i_(n,x)-1/2</param>
        /// <param name="PASType">Type of power angular spectrum</param>
        public void normalization(out double[] Q, out double[] sigma_deg, int number_clusters,
            double[] power_lin, double[] AS_deg, double[] delta_phi_deg, PowerAngularSpectrum PASType)
        {
            double powerSum = 0;

            Q = new double[number_clusters];
            sigma_deg = new double[number_clusters];
            // Length mismatches only print a message. The loop below still indexes all three
            // arrays up to number_clusters.
            if (power_lin.Length != number_clusters)
            {
                Console.WriteLine("Channel power number does not match cluster number!");
            }
            if (AS_deg.Length != number_clusters)
            {
                Console.WriteLine("AS degree number does not match cluster number!");
            }
            if (delta_phi_deg.Length != number_clusters)
            {
                Console.WriteLine("Delta_phi degree number does not match cluster number!");
            }

            double sumQ, tempSigma_deg, tempPowerSum, sigma_deg_temp;
            double equa_2_6_32_35_sigma_deg;
            double delta_phi_deg_variable_sigma_deg;
            double sigmaInRad;
            double variable_sigma_deg;
            double variable_sigma_deg_temp;

            for (int i = 0; i < number_clusters; i++)
            {
                // delta_phi is converted to radians once and used both in the width search and in
                // the truncation factor below.
                delta_phi_deg_variable_sigma_deg = delta_phi_deg[i] * Math.PI / 180;

                // A zero-power cluster gets width 0 and weight 0 and adds nothing to the
                // normalisation sum.
                if (power_lin[i] == 0)
                {
                    sigma_deg[i] = 0;
                    Q[i] = 0;
                }
                else
                {

                    // A uniform spectrum needs no search: sigma is set to 180/π degrees, that is 1
                    // radian, so Q below equals the linear power.
                    if (PASType == PowerAngularSpectrum.Uniform)
                        sigma_deg[i] = 180.0 / Math.PI;
                    else
                    {
                        tempSigma_deg = 0;
                        variable_sigma_deg = 0;
                        // Candidate widths grow in 0.1° steps below 1° and in 1° steps after that.
                        // Each candidate's spread is computed for the spectrum truncated at
                        // ±delta_phi, and the search stops at the first candidate whose spread
                        // reaches the target.
                        do
                        {
                            variable_sigma_deg_temp = variable_sigma_deg;

                            if (variable_sigma_deg < 1)
                                variable_sigma_deg += 0.1;
                            else
                                variable_sigma_deg++;

                            sigmaInRad = variable_sigma_deg * Math.PI / 180;

                            if (PASType == PowerAngularSpectrum.Laplacian)
                            {
                                equa_2_6_32_35_sigma_deg = Math.Exp(-Math.Sqrt(2) * delta_phi_deg_variable_sigma_deg / sigmaInRad);
                                sumQ = 1 / (1 - equa_2_6_32_35_sigma_deg);
                                tempPowerSum = sigmaInRad * sigmaInRad - equa_2_6_32_35_sigma_deg *
                                    (delta_phi_deg_variable_sigma_deg * delta_phi_deg_variable_sigma_deg +
                                       Math.Sqrt(2) * delta_phi_deg_variable_sigma_deg * sigmaInRad + sigmaInRad * sigmaInRad);
                            }
                            else//Gaussian
                            {
                                equa_2_6_32_35_sigma_deg = delta_phi_deg_variable_sigma_deg / (Math.Sqrt(2) * sigmaInRad);
                                sumQ = 1 / Merf(equa_2_6_32_35_sigma_deg);
                                tempPowerSum = sigmaInRad * sigmaInRad - Math.Sqrt(2 / Math.PI) * 
                                    delta_phi_deg_variable_sigma_deg * Math.Exp(-equa_2_6_32_35_sigma_deg * equa_2_6_32_35_sigma_deg);
                            }

                            // The spread is the square root of the normalised second moment,
                            // converted back to degrees for comparison with AS_deg.
                            tempPowerSum = Math.Sqrt(sumQ * tempPowerSum);
                            sigma_deg_temp = tempSigma_deg;
                            tempSigma_deg = tempPowerSum * 180 / Math.PI;

                        } while (tempSigma_deg < AS_deg[i]);

                        // Linear interpolation between the last two candidates. If 10° gave 9.5°
                        // and 11° gave 10.5° for a target of 10°, sigma is (0.5·10 + 0.5·11)/1 =
                        // 10.5°. On the first step the previous point is (0°, 0°).
                        sigma_deg[i] = ((tempSigma_deg - AS_deg[i]) * variable_sigma_deg_temp + (AS_deg[i] - sigma_deg_temp) *
                            variable_sigma_deg) / (tempSigma_deg - sigma_deg_temp);
                    }
                    
                    sigmaInRad = sigma_deg[i] * Math.PI / 180;
                    Q[i] = power_lin[i] * sigmaInRad;//Q is a vector now.

                    // The share of each spectrum kept inside ±delta_phi: 2·delta_phi for uniform,
                    // erf for Gaussian and 1 − exp(−√2·delta_phi/σ) for Laplacian, weighted into
                    // powerSum.
                    if (PASType == PowerAngularSpectrum.Uniform)
                        tempPowerSum = 2 * delta_phi_deg_variable_sigma_deg;
                    else if (PASType == PowerAngularSpectrum.Gaussian)
                        tempPowerSum = Merf(delta_phi_deg_variable_sigma_deg / (Math.Sqrt(2) * sigmaInRad));
                    else
                        tempPowerSum = 1 - Math.Exp(-Math.Sqrt(2) * delta_phi_deg_variable_sigma_deg / sigmaInRad);

                    powerSum += tempPowerSum * Q[i];
                }

            }

            // The weights are scaled so that Σ share_i·Q_i = 1. If every cluster has zero power,
            // powerSum is 0 and each Q becomes NaN.
            for (int i = 0; i < number_clusters; i++)
                Q[i] = Q[i] / powerSum;

        }
        // Merf calculation
        private double Merf(double x)
        {
            // erf(x) is taken as sign(x)·P(0.5, x²), where P is the regularized lower incomplete
            // gamma function, so odd symmetry is applied by hand.
            if (x >= 0.0) return gammp(0.5, x * x);
            else return -gammp(0.5, x * x);

        }

        private double gammp(double a, double x)
        {
            double gammp;

            // The series converges fast for x < a+1 and the continued fraction elsewhere; the
            // latter gives the complement, hence 1 − gcf.
            if (x < (a + 1.0)) gammp = gser(a, x);
            else gammp = 1.0 - gcf(a, x);

            return gammp;
        }

        /// <summary>
        /// Power series for P(a,x), at most 100 terms, stopping when a term falls below 3e-7 of the
        /// sum. x = 0 gives 0, and if the series fails to converge the result is 0.0.
        /// </summary>
        private double gser(double a, double x)
        {
            int n;
            double sum, del, ap, gser, gln;
            int ITMAX = 100;
            double EPS = 3.0e-7;

            gln = gammln(a);
            if (x == 0) return 0;
            else
            {
                ap = a;
                del = sum = 1.0 / a;
                for (n = 1; n <= ITMAX; n++)
                {
                    ++ap;
                    del *= x / ap;
                    sum += del;
                    if (Math.Abs(del) < Math.Abs(sum) * EPS)
                    {
                        gser = sum * Math.Exp(-x + a * Math.Log(x) - gln);
                        return gser;
                    }
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Continued fraction for the upper part Q(a,x), evaluated by the modified Lentz scheme.
        /// FPMIN stands in for zero denominators, and the loop stops after 100 steps or when the
        /// update factor is within 3e-7 of 1.
        /// </summary>
        private double gcf(double a, double x)
        {
            int i;
            double an, b, c, d, del, h, gln, FPMIN, EPS, gcf;
            FPMIN = 1.0e-30;
            int ITMAX = 100;
            EPS = 3.0e-7;
            gln = gammln(a);
            b = x + 1.0 - a;
            c = 1.0 / FPMIN;
            d = 1.0 / b;
            h = d;
            for (i = 1; i <= ITMAX; i++)
            {
                an = -i * (i - a);
                b += 2;
                d = an * d + b;
                if (Math.Abs(d) < FPMIN) d = FPMIN;
                c = b + an / c;
                if (Math.Abs(c) < FPMIN) c = FPMIN;
                d = 1.0 / d;
                del = d * c;
                h *= del;
                if (Math.Abs(del - 1.0) < EPS) break;

            }
            gcf = Math.Exp(-x + a * Math.Log(x) - gln) * h;
            return (gcf);
        }

        /// <summary>
        /// Returns ln Γ(xx) for xx &gt; 0 through a fixed six-coefficient series. gser and gcf use
        /// it to normalise exp(−x + a·ln x).
        /// </summary>
        private double gammln(double xx)
        {

            double x, y, tmp, ser;
            double[] cof = { 76.180091729471457, -86.505320329416776, 24.014098240830910, -1.231739572450155,
					   0.1208650973866179E-2, -0.5395239384953E-5};
            y = x = xx;
            tmp = x + 5.5;
            tmp -= (x + 0.5) * Math.Log(tmp);
            ser = 1.000000000190015;
            for (int j = 0; j <= 5; j++)
            {
                ser += cof[j] / (++y);
            }
            return (-tmp + Math.Log(2.5066282746310005 * ser / x));

        }

      /// <summary>
      /// 根据子路径计算各路径的损耗、平均到达/离开角及角度扩展。
      /// </summary>
      /// <param name="InputEmulator"></param>
        public void PathConfigFromClusters(ref FadingModelInputEmulator InputEmulator)
        {
            // A different configuration source only prints a message; the computation still runs.
            if (InputEmulator.PathConfigurationSource != PathConfigurationSource.CustomWithCustomClusters)
                Console.WriteLine("Only when path configuration source is from custom cluster,this function should be called");
            int NTx = InputEmulator.Channels.GetLength(1);
            int NRx = InputEmulator.Channels.GetLength(0);
            // The cluster count and subpath count L come from channel [0,0] path 0. Every path in
            // every channel must have at least that many paths and subpaths.
            int NCluster = InputEmulator.Channels[0, 0].Paths.Length;
            int L = InputEmulator.Channels[0, 0].Paths[0].NumberofSubpath;
            for (int i = 0; i < NTx; i++)
            {
                for (int j = 0; j < NRx; j++)
                {
                    for (int m = 0; m < NCluster; m++)
                    {
                        // A path ends up enabled only if at least one of its subpaths is Included.
                        // Disabled paths keep their previous Loss, angles and spreads.
                        InputEmulator.Channels[j, i].Paths[m].PathEnable = false; //initially set the path is disabled.

                        double cSumPower = 0;
                        double cTemp = 0;
                        double dTemp = 0;

                        for (int n = 0; n < L; n++)
                        {
                            if (InputEmulator.Channels[j, i].Paths[m].Subpaths[n].Included == true)
                            {
                                InputEmulator.Channels[j, i].Paths[m].PathEnable = true;
                                // Subpath power is in dB and converted to linear: −3 dB gives
                                // about 0.501. Mean angles are power-weighted linear means in
                                // degrees.
                                double cTempPower = Math.Pow(10, InputEmulator.Channels[j, i].Paths[m].Subpaths[n].SubpathPower / 10);
                                double temp_cAoA = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].AoA;
                                double temp_cAoD = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].AoD;

                                cSumPower += cTempPower;
                                cTemp += temp_cAoA * cTempPower;
                                dTemp += temp_cAoD * cTempPower;
                            }
                        }

                        if (InputEmulator.Channels[j, i].Paths[m].PathEnable == true)
                        {
                            // Loss is the dB value of the summed linear power. Two included
                            // subpaths at 0 dB give 10·log10(2) ≈ 3.01.
                            InputEmulator.Channels[j, i].Paths[m].Loss = 10 * Math.Log10(cSumPower);
                            double Temp_cAverageAoA, Temp_cAverageAoD;
                            // The mean is taken without wrapping: equal-power AoAs of 170° and
                            // −170° average to 0°, not 180°.
                            Temp_cAverageAoA = cTemp / cSumPower;
                            Temp_cAverageAoD = dTemp / cSumPower;

                            InputEmulator.Channels[j, i].Paths[m].AverageAoA = Temp_cAverageAoA;
                            InputEmulator.Channels[j, i].Paths[m].AverageAoD = Temp_cAverageAoD;

                            double cTemp_AS_AoA = 0;
                            double cTemp_AS_AoD = 0;
                            for (int n = 0; n < L; n++)
                            {
                                if (InputEmulator.Channels[j, i].Paths[m].Subpaths[n].Included == true)
                                {
                                    double cTempPower = Math.Pow(10, InputEmulator.Channels[j, i].Paths[m].Subpaths[n].SubpathPower / 10);
                                    double temp_cAoA = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].AoA;
                                    double temp_cAoD = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].AoD;
                                    double Temp_Sub_AS_AoA = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].SubpathASofAoA;
                                    double Temp_Sub_AS_AoD = InputEmulator.Channels[j, i].Paths[m].Subpaths[n].SubpathASofAoD;
                                    // allow wrap-around angle
                                    if (Math.Abs(temp_cAoA - Temp_cAverageAoA) <= 180)
                                        cTemp_AS_AoA += (Math.Pow(Temp_Sub_AS_AoA, 2) + Math.Pow(temp_cAoA - Temp_cAverageAoA, 2)) * cTempPower;
                                    else
                                        if (temp_cAoA - Temp_cAverageAoA < -180)
                                            cTemp_AS_AoA += (Math.Pow(Temp_Sub_AS_AoA, 2) + Math.Pow(360 + temp_cAoA - Temp_cAverageAoA, 2)) * cTempPower;
                                        else
                                            cTemp_AS_AoA += (Math.Pow(Temp_Sub_AS_AoA, 2) + Math.Pow(360 - (temp_cAoA - Temp_cAverageAoA), 2)) * cTempPower;

                                    if (Math.Abs(temp_cAoD - Temp_cAverageAoD) <= 180)
                                        cTemp_AS_AoD += (Math.Pow(Temp_Sub_AS_AoD, 2) + Math.Pow(temp_cAoD - Temp_cAverageAoD, 2)) * cTempPower;
                                    else
                                        if (temp_cAoD - Temp_cAverageAoD < -180)
                                            cTemp_AS_AoD += (Math.Pow(Temp_Sub_AS_AoD, 2) + Math.Pow(360 + temp_cAoD - Temp_cAverageAoD, 2)) * cTempPower;
                                        else
                                            cTemp_AS_AoD += (Math.Pow(Temp_Sub_AS_AoD, 2) + Math.Pow(360 - (temp_cAoD - Temp_cAverageAoD), 2)) * cTempPower;
                                }
                            }

                            double AS_AoA, AS_AoD;

                            // The spread is sqrt(Σ P·(σ_sub² + Δ²)/Σ P), combining each subpath's
                            // own spread with its offset from the power-weighted mean.
                            AS_AoA = Math.Sqrt(cTemp_AS_AoA / cSumPower);
                            AS_AoD = Math.Sqrt(cTemp_AS_AoD / cSumPower);
                            InputEmulator.Channels[j, i].Paths[m].PathASofAoA = AS_AoA;
                            InputEmulator.Channels[j, i].Paths[m].PathASofAoD = AS_AoD;

                        }

                    }
                }
            }
        }
        #endregion

        #region correlation coefficient calculation (single-wirelesstype version)
        /// <summary>
        /// The four overloads share one body and differ only in which antenna pattern type, and so
        /// which gain overload, they use. Each cluster is sampled from −180° to 180° in 0.1° steps,
        /// and ρ = Σ P·G·exp(−j2π·d·sinφ) / Σ P·G. With d = 0 every phase term is 1, so ρ = 1.
        /// </summary>
        public Complex CorrelationCoefficient_Intergration(int ClusterNum, PowerAngularSpectrum PASType,
            double[] Q, double[] AS_sigma_deg, double[] AverageAngel_deg, double[] delta_phi_deg,
            MobileWiMaxAntennaPattern AntennaPattern, double AntennaDistance_lamd)
        {
            double deltaPhi = 0.1;
            double Pn, An;
            Complex CorCof = new Complex(0, 0);
            Complex PCosFuncTemp = new Complex(0, 0);
            Complex CorCofRes = new Complex(0, 0);
            double NormValue = 0; // NormValue is a real number.

            for (int cj = 0; cj < ClusterNum; cj++)
            {
                double phi_temp = -180;
                while (phi_temp < 180)
                {
                    Pn = PASCalculation(PASType, Q[cj], AS_sigma_deg[cj], AverageAngel_deg[cj], delta_phi_deg[cj], phi_temp);

                    An = AntennaGainCalculation(AntennaPattern, phi_temp, AS_sigma_deg[cj], AverageAngel_deg[cj]);

                    // One Complex value is reused and overwritten at each sample, holding
                    // exp(−j2π·d·sinφ) with d in wavelengths and φ in degrees.
                    PCosFuncTemp.SetRealImag(Math.Cos(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)),
                                             -Math.Sin(    2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)));

                    CorCof += PCosFuncTemp * Pn * An;
                    NormValue += Pn * An;

                    phi_temp = phi_temp + deltaPhi;

                }
            }

            // If every sample has zero power or zero gain, NormValue is 0 and the division has
            // nothing to normalise against.
            CorCofRes = CorCof/NormValue;

            return CorCofRes;
        }
        /// <summary>
        /// LTE antenna normalize factor. 
        /// </summary>
        /// <param name="ClusterNum"></param>
        /// <param name="PASType"></param>
        /// <param name="Q"></param>
        /// <param name="AS_sigma_deg"></param>
        /// <param name="AverageAngel_deg"></param>
        /// <param name="delta_phi_deg"></param>
        /// <param name="AntennaPattern"></param>
        /// <param name="AntennaDistance_lamd"></param>
        /// <returns></returns>
        public Complex CorrelationCoefficient_Intergration(int ClusterNum, PowerAngularSpectrum PASType,
            double[] Q, double[] AS_sigma_deg, double[] AverageAngel_deg, double[] delta_phi_deg,
            LteAntennaPattern AntennaPattern, double AntennaDistance_lamd)
        {
            // Same integration as the WiMax overload. Here the gain comes from the LTE pattern
            // overload, which returns 0 for UserDefine and Uncorrelated.
            double deltaPhi = 0.1;
            double Pn, An;
            Complex CorCof = new Complex(0, 0);
            Complex PCosFuncTemp = new Complex(0, 0);
            Complex CorCofRes = new Complex(0, 0);
            double NormValue = 0; // NormValue is a real number.

            for (int cj = 0; cj < ClusterNum; cj++)
            {
                double phi_temp = -180;
                while (phi_temp < 180)
                {
                    Pn = PASCalculation(PASType, Q[cj], AS_sigma_deg[cj], AverageAngel_deg[cj], delta_phi_deg[cj], phi_temp);

                    An = AntennaGainCalculation(AntennaPattern, phi_temp, AS_sigma_deg[cj], AverageAngel_deg[cj]);

                    PCosFuncTemp.SetRealImag(Math.Cos(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)),
                                             -Math.Sin(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)));

                    CorCof += PCosFuncTemp * Pn * An;
                    NormValue += Pn * An;

                    phi_temp = phi_temp + deltaPhi;

                }
            }

            CorCofRes = CorCof / NormValue;

            return CorCofRes;
        }
        /// <summary>
        /// none wireless type antenna gain factor.
        /// </summary>
        /// <param name="ClusterNum"></param>
        /// <param name="PASType"></param>
        /// <param name="Q"></param>
        /// <param name="AS_sigma_deg"></param>
        /// <param name="AverageAngel_deg"></param>
        /// <param name="delta_phi_deg"></param>
        /// <param name="AntennaPattern"></param>
        /// <param name="AntennaDistance_lamd"></param>
        /// <returns></returns>
        public Complex CorrelationCoefficient_Intergration(int ClusterNum, PowerAngularSpectrum PASType,
            double[] Q, double[] AS_sigma_deg, double[] AverageAngel_deg, double[] delta_phi_deg,
            NoneAntennaPattern AntennaPattern, double AntennaDistance_lamd)
        {
            // Same angular integration, with the gain taken from the NoneAntennaPattern overload
            // of AntennaGainCalculation.
            double deltaPhi = 0.1;
            double Pn, An;
            Complex CorCof = new Complex(0, 0);
            Complex PCosFuncTemp = new Complex(0, 0);
            Complex CorCofRes = new Complex(0, 0);
            double NormValue = 0; // NormValue is a real number.

            for (int cj = 0; cj < ClusterNum; cj++)
            {
                double phi_temp = -180;
                while (phi_temp < 180)
                {
                    Pn = PASCalculation(PASType, Q[cj], AS_sigma_deg[cj], AverageAngel_deg[cj], delta_phi_deg[cj], phi_temp);

                    An = AntennaGainCalculation(AntennaPattern, phi_temp, AS_sigma_deg[cj], AverageAngel_deg[cj]);

                    PCosFuncTemp.SetRealImag(Math.Cos(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)),
                                             -Math.Sin(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)));

                    CorCof += PCosFuncTemp * Pn * An;
                    NormValue += Pn * An;

                    phi_temp = phi_temp + deltaPhi;

                }
            }

            CorCofRes = CorCof / NormValue;

            return CorCofRes;
        }
        /// <summary>
        /// TGn antenna normalize factor.
        /// </summary>
        /// <param name="ClusterNum"></param>
        /// <param name="PASType"></param>
        /// <param name="Q"></param>
        /// <param name="AS_sigma_deg"></param>
        /// <param name="AverageAngel_deg"></param>
        /// <param name="delta_phi_deg"></param>
        /// <param name="AntennaPattern"></param>
        /// <param name="AntennaDistance_lamd"></param>
        /// <returns></returns>
        public Complex CorrelationCoefficient_Intergration(int ClusterNum, PowerAngularSpectrum PASType,
            double[] Q, double[] AS_sigma_deg, double[] AverageAngel_deg, double[] delta_phi_deg,
            TgnAntennaPattern AntennaPattern, double AntennaDistance_lamd)
        {
            // Same angular integration, with the gain taken from the TgnAntennaPattern overload of
            // AntennaGainCalculation.
            double deltaPhi = 0.1;
            double Pn, An;
            Complex CorCof = new Complex(0, 0);
            Complex PCosFuncTemp = new Complex(0, 0);
            Complex CorCofRes = new Complex(0, 0);
            double NormValue = 0; // NormValue is a real number.

            for (int cj = 0; cj < ClusterNum; cj++)
            {
                double phi_temp = -180;
                while (phi_temp < 180)
                {
                    Pn = PASCalculation(PASType, Q[cj], AS_sigma_deg[cj], AverageAngel_deg[cj], delta_phi_deg[cj], phi_temp);

                    An = AntennaGainCalculation(AntennaPattern, phi_temp, AS_sigma_deg[cj], AverageAngel_deg[cj]);

                    PCosFuncTemp.SetRealImag(Math.Cos(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)),
                                             -Math.Sin(2 * Math.PI * AntennaDistance_lamd * Math.Sin(phi_temp * Math.PI / 180)));

                    CorCof += PCosFuncTemp * Pn * An;
                    NormValue += Pn * An;

                    phi_temp = phi_temp + deltaPhi;

                }
            }

            CorCofRes = CorCof / NormValue;

            return CorCofRes;
        }

        /// <summary>
        /// 功率方位谱的计算。
        /// </summary>
        /// <param name="PASType"></param>
        /// <param name="Q"></param>
        /// <param name="AS_sigma_deg"></param>
        /// <param name="AverageAngel_deg"></param>
        /// <param name="delta_phi_deg"></param>
        /// <param name="phi_deg"></param>
        /// <returns></returns>
        public double PASCalculation(PowerAngularSpectrum PASType, double Q, double AS_sigma_deg, 
            double AverageAngel_deg, double delta_phi_deg, double phi_deg)
        {
            double result;
            // The offset from the mean angle is folded into ±180°. Whole turns are removed only
            // when it exceeds 360° in size. For φ = −170° and mean 170°, −340° becomes 20°. Above
            // 180° the sign flips (190° becomes 170°), which the symmetric spectra below ignore.
            double temp_delta = phi_deg - AverageAngel_deg;
            if (Math.Abs(temp_delta) > 360)
                temp_delta = temp_delta - Truncate(temp_delta / 360) * 360;
            if (temp_delta > 180)
                temp_delta = 360 - temp_delta;
            else
                if (temp_delta < -180)
                    temp_delta = 360 + temp_delta;

            switch (PASType)
            {
                case PowerAngularSpectrum.Laplacian:
                    {
                        // The Laplacian density is Q/(√2·σ)·exp(−√2·|Δ|/σ), with σ in degrees
                        // here, and zero outside ±delta_phi.
                        if (temp_delta >= -delta_phi_deg && temp_delta <= delta_phi_deg)
                            result = Q / (Math.Sqrt(2) * AS_sigma_deg) * System.Math.Exp(-Math.Sqrt(2) * Math.Abs(temp_delta) / AS_sigma_deg);
                        else result = 0;
                    } break;
                case PowerAngularSpectrum.Gaussian:
                    {
                        if (temp_delta >= -delta_phi_deg && temp_delta <= delta_phi_deg)
                            result = Q / (Math.Sqrt(2 * Math.PI) * AS_sigma_deg) * Math.Exp(-0.5 * Math.Pow((temp_delta / AS_sigma_deg), 2));
                        else result = 0;
                    } break;
                // The uniform spectrum returns Q unchanged anywhere inside ±delta_phi.
                case PowerAngularSpectrum.Uniform:
                    {
                        if (temp_delta >= -delta_phi_deg && temp_delta <= delta_phi_deg)
                            result = Q;
                        else result = 0;
                    } break;
                default:
                    {
                        Console.WriteLine("This PAS Type does not supported!");
                        // An unsupported type prints a message and contributes nothing to the
                        // integration.
                        result = 0; //if PASType is not supported, result = 0;
                    } break;
            }

            return result;
        }
        /// <summary>
        /// Rounds toward zero: 2.7 gives 2 and −2.7 gives −2.
        /// </summary>
        private static double Truncate(double d)
        {
            if (d > 0)
            {
                return Math.Floor(d);
            }
            else
            {
                return -Math.Floor(-d);
            }
        }

        public double AntennaGainCalculation(MobileWiMaxAntennaPattern AntennaPattern, double phi_deg,
            double AS_sigma_deg, double AverageAngle_deg)
        {
            // Omnidirectional gives 1. An unknown pattern prints a message and leaves the result
            // at 0, which removes those samples from the correlation sums.
            double result = 0;
            double w33dB_degree = 0, Amax_dB = 0, w3dB = 0, a_dB = 0;
            switch (AntennaPattern)
            {
                case MobileWiMaxAntennaPattern.OmniDirectional:
                    {
                        result = 1;
                    } break;
                case MobileWiMaxAntennaPattern.ThreeSectorAntenna:
                    {
                        a_dB = 12;
                        Amax_dB = 20;
                        w3dB = 70;
                    } break;
                case MobileWiMaxAntennaPattern.SixSectorAntenna:
                    {
                        a_dB = 12;
                        Amax_dB = 23;
                        w3dB = 35;
                    } break;
                default:
                    Console.WriteLine("Wrong WiMax Tx Antenna Pattern Type!");
                    break;
            }

            if (AntennaPattern == MobileWiMaxAntennaPattern.ThreeSectorAntenna || AntennaPattern == MobileWiMaxAntennaPattern.SixSectorAntenna)
            {
                // The window edge is where the parabolic loss reaches Amax. For three sectors it
                // is 70·sqrt(20/12) ≈ 90.4°, and for six sectors 35·sqrt(23/12) ≈ 48.5°.
                w33dB_degree = w3dB * Math.Sqrt(Amax_dB / a_dB);
                if (phi_deg >= -w33dB_degree && phi_deg <= w33dB_degree)
                {
                    // Clusters no wider than 5° use the mean angle for the whole cluster, while
                    // the window test above still uses φ. At 70° for three sectors the gain is
                    // 10^(−1.2) ≈ 0.063, that is −12 dB.
                    if (AS_sigma_deg <= 5)
                        result = Math.Pow(10.0, -a_dB / 10.0 * Math.Pow(AverageAngle_deg / w3dB, 2));
                    else
                        result = Math.Pow(10.0, -a_dB / 10.0 * Math.Pow(phi_deg / w3dB, 2));

                }
                else
                {
                    // Outside the window the gain is held at the −Amax dB floor: 0.01 for three
                    // sectors, matching the edge value.
                    result = Math.Pow(10, -Amax_dB / 10.0);
                }
            }

            return result;
        }

        public double AntennaGainCalculation(LteAntennaPattern AntennaPattern, double phi_deg,
            double AS_sigma_deg, double AverageAngle_deg)
        {
            double result = 0;
            double w33dB_degree = 0, Amax_dB = 0, w3dB = 0, a_dB = 0;
            switch (AntennaPattern)
            {
                case LteAntennaPattern.OmniDirectional:
                    {
                        result = 1;
                    } break;
                case LteAntennaPattern.ThreeSectorAntenna:
                    {
                        a_dB = 12;
                        Amax_dB = 20;
                        w3dB = 70;
                    } break;
                case LteAntennaPattern.SixSectorAntenna:
                    {
                        a_dB = 12;
                        Amax_dB = 23;
                        w3dB = 35;
                    } break;
                // UserDefine and Uncorrelated fall through with a result of 0, so they add nothing
                // when passed to the correlation integration.
                case LteAntennaPattern.UserDefine:
                        break;
                case LteAntennaPattern.Uncorrelated:
                        break;
                default:
                    Console.WriteLine("Wrong Lte Tx Antenna Pattern Type!");
                    break;
            }
            if (AntennaPattern == LteAntennaPattern.ThreeSectorAntenna 
                || AntennaPattern == LteAntennaPattern.SixSectorAntenna)
            {
                // Same sector formula as the WiMax overload, with identical a, Amax and 3 dB
                // widths for both sector types.
                w33dB_degree = w3dB * Math.Sqrt(Amax_dB / a_dB);
                if (phi_deg >= -w33dB_degree && phi_deg <= w33dB_degree)
                {
                    if (AS_sigma_deg <= 5)
                        result = Math.Pow(10.0, -a_dB / 10.0 * Math.Pow(AverageAngle_deg / w3dB, 2));
                    else
                        result = Math.Pow(10.0, -a_dB / 10.0 * Math.Pow(phi_deg / w3dB, 2));

                }
                else
                {
                    result = Math.Pow(10, -Amax_dB / 10.0);
                }
            }

            return result;
        }
        #endregion


    }
}
