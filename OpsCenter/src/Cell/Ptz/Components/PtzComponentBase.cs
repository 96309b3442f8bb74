/*
 * Runs PTZ adapter actions for derived components and hands their exceptions to a list of error
 * conditions. All four PerformPtzActionAndRespondToException overloads end in the generic one that
 * takes an explicit list. The plain Func<Task> form wraps the action so it returns true, and the
 * forms without a list use ErrorConditions. On failure each matching condition's action runs, and
 * the exception is swallowed unless a matching condition asks for a rethrow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Interfaces.Ptz;
using Functional.Option;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public abstract class PtzComponentBase : NotifyPropertyChangedBase
    {
        private readonly Guid _cellId;
        private readonly List<PtzErrorCondition> _errorConditions;
        protected readonly IPtzAdapterProvider _ptzAdapterProvider;

        protected PtzComponentBase(IPtzAdapterProvider ptzAdapterProvider, Guid cellId)
        {
            this._cellId = cellId;
            this._ptzAdapterProvider = ptzAdapterProvider;
            this._errorConditions = new List<PtzErrorCondition>();
        }

        public event EventHandler CommandExecuted;

        /// <summary>
        /// Returns the live list, not a copy, so conditions that callers add later apply to actions
        /// that fail afterwards.
        /// </summary>
        public virtual IList<PtzErrorCondition> ErrorConditions
        {
            get
            {
                return this._errorConditions;
            }
        }

        protected virtual IPtzAdapterProvider PtzAdapterProvider
        {
            get
            {
                return this._ptzAdapterProvider;
            }
        }

        protected Guid CellId
        {
            get
            {
                return this._cellId;
            }
        }

        protected virtual Task PerformPtzActionAndRespondToException(Func<Task> ptzAction)
        {
            return this.PerformPtzActionAndRespondToException(ptzAction, this.ErrorConditions);
        }

        protected virtual Task PerformPtzActionAndRespondToException(Func<Task> ptzAction, IEnumerable<PtzErrorCondition> errorConditions)
        {
            // The true result only gives the generic overload something to wrap; callers of this
            // overload get a plain Task and never see it.
            return this.PerformPtzActionAndRespondToException<bool>(async () =>
            {
                await ptzAction();
                return true;
            }, errorConditions);
        }

        protected virtual Task<Option<T>> PerformPtzActionAndRespondToException<T>(Func<Task<T>> ptzAction)
        {
            return this.PerformPtzActionAndRespondToException(ptzAction, this.ErrorConditions);
        }

        protected virtual async Task<Option<T>> PerformPtzActionAndRespondToException<T>(Func<Task<T>> ptzAction,
                                                                                         IEnumerable<PtzErrorCondition>
                                                                                             errorConditions)
        {
            try
            {
                // A successful T result is converted implicitly to Option<T>.
                return await ptzAction();
            }
            catch (Exception e)
            {
                // Conditions are checked in list order, and more than one of them can match and
                // act on the same exception.
                foreach (PtzErrorCondition condition in errorConditions)
                {
                    if (condition.DoesMatch(e))
                    {
                        // If this action itself throws, that exception leaves the catch block and
                        // reaches the caller, and later conditions do not run.
                        condition.ActionToTakeUponMatchingException(e, false);

                        if (condition.Rethrow)
                        {
                            // Ends the loop at the first matching condition with Rethrow set, so
                            // later conditions do not run; throw keeps the original stack trace.
                            throw;
                        }
                    }
                }
            }

            // Reached only after an exception that no condition rethrew, including when the list
            // is empty or nothing matches.
            return default(Option<T>);
        }

        protected virtual void OnCommandExecuted()
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a NullReferenceException.
            EventHandler handler = this.CommandExecuted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
