/*
 * A game state that runs one load pass on init. It corrects the asset path, scans the Assets
 * folder into a load manager and runs it. It raises Complete once the manager reports that every
 * task has been processed.
 */
using System;

namespace Pixels
{
    class Loader : Sargon.State
    {
        public event Action Complete;

        public Loader()
        {
            base.register_method(Sargon.Trigger.Init, loadAll);
        }

        private void loadAll()
        {
            Sargon.Assets.correct_path();

            var manager = new Sargon.Loaders.LoadManager();
            manager.scanDirectory("Assets/");
            // The handler is attached before execute, so a completion raised during execute is not
            // missed.
            manager.allTasksProcessed += managerLoadedAll;
            manager.execute();
        }

        private void managerLoadedAll()
        {
            // Complete is null when no handler is attached, so the check avoids calling a null
            // delegate.
            if (Complete != null) Complete();
        }
    }
}
