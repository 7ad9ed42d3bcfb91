/*
 * Supplies one factory method per screen type. Each method wraps the screen it is given in a new
 * events object of the matching kind and returns that object through its interface. Nothing is
 * cached here, so every call produces a fresh handler bound only to that screen. The UI layer,
 * which owns the screens, asks for these handlers, and the handlers in turn reach shared state
 * through AppLogic.
 */
using AppLogicBaseInterfaces;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using NorreRio.Events;

using BradeRex;

namespace NorreRio
{
    public partial class AppLogic
    {
        public ILoginEvents GetLoginEvents(ILoginScreen screen)
        {
            return new LoginEvents(screen);
        }

        public ISplashEvents GetSplashEvents(ISplashScreen screen)
        {
            return new SplashEvents(screen);
        }

        public IMessageBoxEvents GetMessageBoxEvents(IMessageBoxScreen screen)
        {
            return new MessageBoxEvents(screen);
        }

        /// <summary>
        /// Every call returns a separate handler, so two running-jobs screens never share a handler
        /// object, although they share AppLogic's state.
        /// </summary>
        public IRunningJobsEvents GetRunningJobsEvents(IRunningJobsScreen screen)
        {
            return new RunningJobsEvents(screen);
        }

        public IStartJobEvents GetStartJobEvents(IStartJobScreen screen)
        {
            return new StartJobEvents(screen);
        }

        public IStopJobEvents GetStopJobEvents(IStopJobScreen screen)
        {
            return new StopJobEvents(screen);
        }

        public IJobConfirmationEvents GetJobConfirmationEvents(IJobConfirmationScreen screen)
        {
            return new JobConfirmationEvents(screen);
        }

        public IMaterialsEvents GetMaterialsEvents(IMaterialsScreen screen)
        {
            return new MaterialsEvents(screen);
        }

        public ISimpleChooserEvents GetSimpleChooserEvents(ISimpleChooserScreen screen)
        {
            return new SimpleChooserEvents(screen);
        }

        public IProductSerialNumbersEvents GetProductSerialNumbersEvents(IProductSerialNumbersScreen screen)
        {
            return new ProductSerialNumbersEvents(screen);
        }

        public IProductBatchNumbersEvents GetProductBatchNumbersEvents(IProductBatchNumbersScreen screen)
        {
            return new ProductBatchNumbersEvents(screen);
        }

        public IByProductsEvents GetByProductsEvents(IByProductsScreen screen)
        {
            return new ByProductsEvents(screen);
        }

        public IMaterialBatchNumberPickerEvents GetMaterialBatchNumberPickerEvents(IMaterialBatchNumberPickerScreen screen)
        {
            return new MaterialBatchNumberPickerEvents(screen);
        }

        public IMaterialSerialNumberPickerEvents GetMaterialSerialNumberPickerEvents(IMaterialSerialNumberPickerScreen screen)
        {
            return new MaterialSerialNumberPickerEvents(screen);
        }

        public IMaterialPickerEvents GetMaterialPickerEvents(IMaterialPickerScreen screen)
        {
            return new MaterialPickerEvents(screen);
        }

        public IResourcePickerEvents GetResourcePickerEvents(IResourcePickerScreen screen)
        {
            return new ResourcePickerEvents(screen);
        }

        public IBookHoursEvents GetBookHoursEvents(IBookHoursScreen screen)
        {
            return new BookHoursEvents(screen);
        }

        /// <summary>
        /// Like the other methods, this one only pairs the screen with its events class and applies
        /// no configuration or customization logic at this point.
        /// </summary>
        public IStartBookEvents GetStartBookEvents(IStartBookScreen screen)
        {
            return new StartBookEvents(screen);
        }
    }
}
