/*
 * Adds immersive settings to the mouse and button control inherited from PtzEvolution: showing the
 * position indicator, and setting or reading the cell layout. Each call builds its own operations
 * object from the factory for the current controller and uses it once. When the factory returns
 * null, the setters do nothing and the getter returns a completed task with
 * default(Option<CellLayout>).
 */
namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz
{
    internal class PtzOptera : PtzEvolution
    {
        public PtzOptera(Dranetia.Phoenix.UI.Tucson.Core.IHaveTucsonController haveTucsonController) 
            : base(haveTucsonController)
        {
            // nop
        }

        /// <summary>
        /// There is no try block here, so an exception from the operations call reaches whoever
        /// awaits this task.
        /// </summary>
        public async System.Threading.Tasks.Task SetImmersivePositionIndicator(bool shown)
        {
            Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzFactory =
                            new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory()
                                .Get(this.TucsonControllerProvider);
            if (imPtzFactory != null)
            {
                await imPtzFactory.SetImmersivePositionIndicator(shown);
                imPtzFactory.Dispose();
            }
        }

        /// <summary>
        /// A failure to set the layout is logged as an error and not rethrown. The finally block
        /// disposes the operations object on both paths.
        /// </summary>
        public async System.Threading.Tasks.Task SetImmersiveCellLayout(Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout cellLayout)
        {
            Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzFactory =
                            new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory()
                                .Get(this.TucsonControllerProvider);
            if (imPtzFactory != null)
            {
                try
                {
                    await imPtzFactory.SetCellLayout(cellLayout);
                }
                catch (System.Exception e)
                {
                    Dranetia.Phoenix.Common.Logging.Log.Error("Problem setting Optera cell layout", e);
                }
                finally
                {
                    imPtzFactory.Dispose();
                }

            }
        }

        /// <summary>
        /// This method is not async. It hands back GetCellLayout's task as it is, so the caller
        /// awaits the layout itself.
        /// </summary>
        public System.Threading.Tasks.Task<Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>>
                                            GetImmersiveCellLayout()
        {
            System.Threading.Tasks.Task<Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>>
                rtn;

            Dranetia.Phoenix.UI.Tucson.Core.Immersive.IImmersivePtzOperations imPtzOperations =
                        new Dranetia.Phoenix.UI.Tucson.Core.Immersive.ImmersivePtzOperationsFactory()
                            .Get(this.TucsonControllerProvider);

            if (imPtzOperations != null)
            {
                rtn = imPtzOperations.GetCellLayout();
                imPtzOperations.Dispose();
            }
            else
            {
                // No operations object is available, so the result is already complete and callers
                // can await it the same way as a real query.
                rtn = System.Threading.Tasks.Task.FromResult<Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>>(
                    default(Functional.Option.Option<Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout>));
            }
            return rtn;
        }
    }
}
