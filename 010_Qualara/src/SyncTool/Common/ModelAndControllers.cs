/*
 * Creates one Model, hands that same instance to both controllers, then routes property-change
 * events from the model, its settings and its active step settings to the model controller's
 * handler.
 */
using System;

namespace Qualara.SyncTool.Common
{
    public class ModelAndControllers : IDisposable
    {
        public ModelAndControllers()
        {
            Model = new Model();
            HangfireSchedulerController = new HangfireSchedulerController(Model);
            ModelController = new ModelController(Model);

            Model.PropertyChanged += ModelController.PropertyChangedHandler;
            // The subscription binds to whichever ActiveStepSettings object exists now; a
            // replacement object assigned later would not raise events here.
            Model.Settings.ActiveStepSettings.PropertyChanged += ModelController.PropertyChangedHandler;
            Model.Settings.PropertyChanged += ModelController.PropertyChangedHandler;
        }

        public HangfireSchedulerController HangfireSchedulerController;
        public Model Model;
        public ModelController ModelController;

        #region IDisposable

        public void Dispose()
        {

        }

        #endregion IDisposable
    }
}
