using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// WiMax Channel Model, derive from ClassChannelModel. Implement ModelPreDefineParaLoad and ModelImplementation method.
    /// Ref to WiMax Channel Model Manual for the parameter and algorithm
    /// </summary>
    public partial class ClassWiMaxChannelModel : ClassChannelModel
    {
        #region ModelPreDefineParaLoad
        /// <summary>
        /// Model Pre Define Para Load
        /// </summary>
        /// <param name="InputEmulator">FadingModelInputEmulator object</param>
        /// <param name="csErrorMessageOut">The Managed Input Error Message</param>
        /// <returns>void</returns>
        /// <remarks>override the ClassChannelModel function</remarks>
        public override void ModelPreDefineParaLoad(ref FadingModelInputEmulator InputEmulator,
                                                                                out ClassErrorMessage csErrorMessageOut)
        {
            Console.WriteLine("Progress in WiMaxChannelModel::ModelPreDefineParaLoad()");
            csErrorMessageOut = new ClassErrorMessage();
            // LoadModelDefaultParameters works on InputEmulator_Copy rather than on the parameter,
            // so the caller's input has to be stored there before the defaults are loaded.
            this.InputEmulator_Copy = InputEmulator;
            LoadModelDefaultParameters();
            // Assigning back through the ref parameter hands the caller whatever
            // InputEmulator_Copy holds after loading, so the defaults reach the caller's variable.
            InputEmulator = this.InputEmulator_Copy;
        }
        #endregion

        #region public override FadingModelOutputEmulator ModelImplementation(FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        /// <summary>Model Implementation</summary>
        /// <param name="InputEmulator">FadingModelInputEmulator object</param>
        /// <param name="csErrorMessageOut">The Managed Input Error Message</param>
        /// <returns>FadingModelOutputEmulator</returns>
        /// <remarks>override the ClassChannelModel function</remarks>
        public override FadingModelOutputEmulator ModelImplementation(
                                        FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            Console.WriteLine("Progress in WiMaxChannelModel::ModelImplementation()");
            // ModelCalculation reads its input from InputEmulator_Copy, so this assignment must
            // come before the calculation or it would use the input left from an earlier call.
            this.InputEmulator_Copy = InputEmulator;
            ModelCalculation();
            csErrorMessageOut = new ClassErrorMessage();
            // The result is the OutputEmulator member, not a new object, so it reflects the last
            // ModelCalculation run on this instance.
            return OutputEmulator;
        }
        #endregion
    }
}
