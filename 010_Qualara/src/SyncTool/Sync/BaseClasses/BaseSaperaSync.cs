/*
 * Base for sync classes. It keeps a ModelController, builds a dependency container for the
 * session's target platform, and resolves an authentication facade from that container.
 * Authenticate runs the virtual Init, which hands the model to the facade, and then returns the
 * token the facade produces.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.ApiFacades;
using NLog;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public class BaseSaperaSync
    {
        public IAppContainer AppContainer;
        public readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected BaseSaperaSync(ModelController modelController)
        {
            ModelController = modelController;
            // ActiveSessionInfo reads through ModelController.Model, so the controller has to be
            // assigned first; a null controller throws here.
            AppContainer = ContainerFactory.Create(ActiveSessionInfo.TargetPlatform);
            ResolveApiClients();
        }

        public Model Model => ModelController.Model;

        public ActiveSessionInfo ActiveSessionInfo => Model.ActiveSessionInfo;

        public ModelController ModelController;

        public AuthenticationFacade AuthenticationFacade { get; private set; }

        private void ResolveApiClients()
        {
            AuthenticationFacade = AppContainer.Resolve<AuthenticationFacade>();
        }

        protected virtual void Init()
        {
            AuthenticationFacade.Init(Model);
        }

        public string Authenticate()
        {
            // Init runs before GetToken so the facade holds the current model when the token is
            // requested.
            Init();
            return AuthenticationFacade.GetToken();
        }
    }
}
