using System;
using System.Collections.Concurrent;
namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    public partial class ClassLTEChannelModel : ClassChannelModel
    {
        /// <summary>
        /// Pre-define model, load parameters at first
        /// </summary>
        public override void ModelPreDefineParaLoad(ref FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            Console.WriteLine("Progress in LTEChannelModel::ModelPreDefineParaLoad()");
            csErrorMessageOut = new ClassErrorMessage();

            //Define the EXCEPTION Object
            csErrorMessageOut = new ClassErrorMessage();

            // make a same data set up as InputEmulator.
            InputEmulator_Copy = InputEmulator;

            //Load the Default Parameters
            LoadModelDefaultParameters();

            // now input is same as before.
            InputEmulator = InputEmulator_Copy;

        }

        /// <summary>
        /// Invoking Model Calculation
        /// </summary>
        public override FadingModelOutputEmulator ModelImplementation(FadingModelInputEmulator InputEmulator, out ClassErrorMessage csErrorMessageOut)
        {
            Console.WriteLine("Progress in LTEChannelModel::ModelImplementation()");

            csErrorMessageOut = new ClassErrorMessage();
            // ModelCalculation takes no arguments, so the inputs are handed to it through the
            // InputEmulator_Copy field, which must be set before the call.
            InputEmulator_Copy = InputEmulator;
            //Calculate & Implement Model
            ModelCalculation();

            // The error object is created anew after the calculation, so the caller always
            // receives a fresh ClassErrorMessage.
            csErrorMessageOut = new ClassErrorMessage();

            // The result is the OutputEmulator field as ModelCalculation left it, not a new object
            // built here.
            return OutputEmulator;
        }

        protected override bool InitInnerInputParaInterface()
        {
            Console.WriteLine("Progress in LTEChannelModel::InitInnerInputParaInterface()");
            // Always reports success; this step only writes a progress line.
            return true;
        }
    }
}
