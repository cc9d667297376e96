/*
 * Routes each emulator entry of a FadingModelInputBlock to a channel model class chosen by its
 * Model value, in two phases: loading pre-defined parameters into the entries, and running the
 * model to build output emulators. The standard Emulators array and the MIMOOTAEmulators array
 * each have their own load method and run method. The load methods take the block by ref and hand
 * each array element by ref, so updates made by a model land in the caller's block. Every emulator
 * gets a new model object. The error message returned is the one from the last emulator whose
 * model set it.
 */
using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// Interface between GUI and Implementation
    /// </summary>
    public class ClassIOInterface
    {
        /// <summary>
        /// Implement Load Pre-defined Parameters Without GUI
        /// </summary>
        /// <param name="csInputInterface">Input Block</param>
        /// <param name="csErrorMessage">Error Message</param>
        public void ModelPreDefineParaLoad(ref FadingModelInputBlock csInputInterface, out ClassErrorMessage csErrorMessage)
        {
            // The method starts with a new error message. Each dispatched call below replaces it
            // through its out parameter, so after the loop it reflects only the last handled
            // emulator. An empty Emulators array returns the new message unchanged.
            System.Console.WriteLine("Load Pre-defined Parameters");
            //Initionize Variables
            csErrorMessage = new ClassErrorMessage();

            //Implement Emulators
            for (int i = 0; i < csInputInterface.Emulators.Length; i++)
            {
                //calling Different Channel Model Implementation 
                switch (csInputInterface.Emulators[i].Model)
                {
                    // Passing the array element itself by ref lets the model write straight into
                    // csInputInterface.Emulators[i] instead of into a local copy of the entry.
                    case ChannelFadingModel.LTE:
                        {
                            System.Console.WriteLine("Channel Model is: LTE");
                            ClassLTEChannelModel csChannelModel = new ClassLTEChannelModel();
                            csChannelModel.ModelPreDefineParaLoad(ref csInputInterface.Emulators[i], out csErrorMessage);
                            break;
                        }
                    // Cases without braces share the switch's scope, which is why each one
                    // declares a local with a different name.
                    case ChannelFadingModel.MobileWiMax:
                        System.Console.WriteLine("Channel Model is: MobileWiMax");
                        ClassWiMaxChannelModel csWiMaxChannelModel = new ClassWiMaxChannelModel();
                        csWiMaxChannelModel.ModelPreDefineParaLoad(ref csInputInterface.Emulators[i], out csErrorMessage);
                        break;
                    case ChannelFadingModel.TGn:
                        System.Console.WriteLine("Channel Model is: TGn");
                        ClassTGnChannelModel csTgnChannelModel = new ClassTGnChannelModel();
                        csTgnChannelModel.ModelPreDefineParaLoad(ref csInputInterface.Emulators[i], out csErrorMessage);
                        break;

                    case ChannelFadingModel.DVB:
                        System.Console.WriteLine("Channel Model is: DVB");
                        ClassDvbChannelModel csDVBChannelModel = new ClassDvbChannelModel();
                        csDVBChannelModel.ModelPreDefineParaLoad(ref csInputInterface.Emulators[i], out csErrorMessage);
                        break;

                    // The None model still goes through its own class's load step, the same as the
                    // fading models.
                    case ChannelFadingModel.None:
                        System.Console.WriteLine("Channel Model is: None");
                        ClassNoneChannelModel csNoneChannelModel = new ClassNoneChannelModel();
                        csNoneChannelModel.ModelPreDefineParaLoad(ref csInputInterface.Emulators[i], out csErrorMessage);
                        break;

                    // A model with no case here only logs, and the entry and csErrorMessage are
                    // left as they were. This includes MultiProbeOTA, which is only loaded from
                    // MIMOOTAEmulators by OTAModelPreDefineParaLoad.
                    default:
                        System.Console.WriteLine("Unknow chanel model");
                        break;
                }
            }
        }

        /// <summary>
        /// Implement Load Pre-defined Parameters Without GUI
        /// </summary>
        /// <param name="csInputInterface">Input Block</param>
        /// <param name="csErrorMessage">Error Message</param>
        public void OTAModelPreDefineParaLoad(ref FadingModelInputBlock csInputInterface, out ClassErrorMessage csErrorMessage)
        {
            // This follows the same pattern as ModelPreDefineParaLoad, but over MIMOOTAEmulators,
            // where MultiProbeOTA is the only model with a case.
            System.Console.WriteLine("Load OTA Pre-defined Parameters");
            //Initionize Variables
            csErrorMessage = new ClassErrorMessage();
            // The variable is declared once outside the loop, and a new instance is assigned for
            // every MultiProbeOTA entry, so no model state carries over between emulators.
            MultiProbeOTAModel csMultiProbeOTAModel;

            //Implement Emulators
            for (int i = 0; i < csInputInterface.MIMOOTAEmulators.Length; i++)
            {

                //calling Different Channel Model Implementation 
                switch (csInputInterface.MIMOOTAEmulators[i].Model)
                {
                    case ChannelFadingModel.MultiProbeOTA:
                        {
                            System.Console.WriteLine("Channel Model is: Multiple Probe OTA");
                            csMultiProbeOTAModel = new MultiProbeOTAModel();
                            csMultiProbeOTAModel.ModelPreDefineParaLoad(ref csInputInterface.MIMOOTAEmulators[i], out csErrorMessage);
                            break;
                        }
                    default:
                        System.Console.WriteLine("Unknow chanel model");
                        break;
                }
            }
        }

        /// <summary> 
        /// Implement Channel Model Without GUI
        /// </summary>
        public void ModelImplementation(
            FadingModelInputBlock csInputInterface,
            out FadingModelOutputBlock csOutputInterface,
            out ClassErrorMessage csErrorMessage
            )
        {
            // Runs each standard emulator and stores its result at the same index, so the output
            // array lines up one-to-one with the input array.
            System.Console.WriteLine("Implemente Channel Model ");
            //Initionize Variables
            csOutputInterface = new FadingModelOutputBlock();
            // The output array is sized from the input count, e.g. three input emulators give
            // three output slots indexed 0 to 2. A null Emulators array throws here, before any
            // model runs.
            csOutputInterface.ChannelEmulators = new FadingModelOutputEmulator[csInputInterface.Emulators.Length];
            csErrorMessage = new ClassErrorMessage();

            //Implement Emulators
            int j = 0;

            //calling Different Channel Model Implementation 
            foreach (FadingModelInputEmulator csChannelEmulatorInputInterface in csInputInterface.Emulators)
            {
                // Unlike the load methods, no ref is used here, so a model cannot replace the
                // caller's array element. It only receives the foreach iteration value.
                switch (csChannelEmulatorInputInterface.Model)
                {
                    case ChannelFadingModel.MobileWiMax:
                        {
                            System.Console.WriteLine("Channel Model is: MobileWiMax");
                            ClassWiMaxChannelModel csWiMaxChannelModel = new ClassWiMaxChannelModel();
                            // The model's return value becomes output slot j, and its out
                            // parameter replaces csErrorMessage, as in the load phase.
                            csOutputInterface.ChannelEmulators[j] =
                                csWiMaxChannelModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    case ChannelFadingModel.LTE:
                        {
                            System.Console.WriteLine("Channel Model is: LTE");
                            ClassLTEChannelModel csLteChannelModel = new ClassLTEChannelModel();
                            csOutputInterface.ChannelEmulators[j] =
                                csLteChannelModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    case ChannelFadingModel.TGn:
                        {
                            System.Console.WriteLine("Channel Model is: TGn");
                            ClassTGnChannelModel csTgnChannelModel = new ClassTGnChannelModel();
                            csOutputInterface.ChannelEmulators[j] =
                                csTgnChannelModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    case ChannelFadingModel.DVB:
                        {
                            System.Console.WriteLine("Channel Model is: DVB");
                            ClassDvbChannelModel csDVBChannelModel = new ClassDvbChannelModel();
                            csOutputInterface.ChannelEmulators[j] =
                                csDVBChannelModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    case ChannelFadingModel.None:
                        {
                            System.Console.WriteLine("Channel Model is: None");
                            ClassNoneChannelModel csNoneChannelModel = new ClassNoneChannelModel();
                            csOutputInterface.ChannelEmulators[j] =
                                csNoneChannelModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    // Unlike the load phase, MultiProbeOTA is accepted in the standard Emulators
                    // array too. The model is held through the ClassChannelModel type, to which
                    // MultiProbeOTAModel can be assigned.
                    case ChannelFadingModel.MultiProbeOTA:
                        {
                            System.Console.WriteLine("Channel Model is: Multiple Probe OTA");
                            ClassChannelModel csMultiProbeModel = new MultiProbeOTAModel();
                            csOutputInterface.ChannelEmulators[j] =
                                csMultiProbeModel.ModelImplementation(csChannelEmulatorInputInterface, out csErrorMessage);
                            break;
                        }
                    // An unknown model still gets an empty FadingModelOutputEmulator, so no output
                    // slot is left null. csErrorMessage keeps whatever the previous emulator set.
                    default:
                        System.Console.WriteLine("Unknow chanel model");
                        csOutputInterface.ChannelEmulators[j] = new FadingModelOutputEmulator();
                        break;
                }
                // j is advanced after every switch branch, including default, so it stays equal to
                // the foreach position. Moving it inside a case would shift later results into the
                // wrong slots.
                j++;
            }
        }

        /// <summary>
        /// Implement OTA Model Without GUI
        /// </summary>
        public void OTAModelImplementation(
            FadingModelInputBlock csInputInterface,
            out FadingModelOutputBlock csOutputInterface,
            out ClassErrorMessage csErrorMessage
            )
        {
            // Runs the MIMOOTAEmulators array with the same slot-per-input layout, using the loop
            // index i directly instead of a separate counter.
            System.Console.WriteLine("Implemente OTA Channel Model ");
            //Initionize Variables
            csOutputInterface = new FadingModelOutputBlock();
            // A zero-length MIMOOTAEmulators array yields an empty ChannelEmulators array and
            // returns the new error message untouched.
            csOutputInterface.ChannelEmulators = new FadingModelOutputEmulator[csInputInterface.MIMOOTAEmulators.Length];
            csErrorMessage = new ClassErrorMessage();

            //Implement Emulators

            //calling Different Channel Model Implementation 
            for (int i = 0; i < csInputInterface.MIMOOTAEmulators.Length; i++)
            {
                switch (csInputInterface.MIMOOTAEmulators[i].Model)
                {
                    case ChannelFadingModel.MultiProbeOTA:
                        {
                            System.Console.WriteLine("Channel Model is: Multiple Probe OTA");
                            // A new model is created for each entry and called through the base
                            // type, matching the MultiProbeOTA case in ModelImplementation.
                            ClassChannelModel csMultiProbeModel = new MultiProbeOTAModel();
                            csOutputInterface.ChannelEmulators[i] =
                                csMultiProbeModel.ModelImplementation(csInputInterface.MIMOOTAEmulators[i], out csErrorMessage);
                            break;
                        }
                    // Every model other than MultiProbeOTA lands here, including ones
                    // ModelImplementation accepts such as LTE, and each gets an empty output entry
                    // at index i.
                    default:
                        System.Console.WriteLine("Unknow chanel model");
                        csOutputInterface.ChannelEmulators[i] = new FadingModelOutputEmulator();
                        break;
                }
            }
        }
    }
}
