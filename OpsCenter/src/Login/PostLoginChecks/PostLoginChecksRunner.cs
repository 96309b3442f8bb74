/*
 * Runs every registered ISystemCheck against the logged-in system after login, except for the
 * local admin system, which is skipped.
 */
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Login.PostLoginChecks
{
    public class PostLoginChecksRunner
    {
        private readonly Lazy<IEnumerable<ISystemCheck>> _systemCheckProvider;

        public PostLoginChecksRunner(Lazy<IEnumerable<ISystemCheck>> systemCheckProvider)
        {
            _systemCheckProvider = systemCheckProvider;
        }

        private IList<ISystemCheck> Checks { get; set; }

        public Task Run(ISerSystem serSystem, string systemAddress)
        {
            if (serSystem.ID == "LOCAL_ADMIN")
            {
                return Task.CompletedTask;
            }

            // The lazy provider is resolved on the first run that passes the local admin check.
            // The list is rebuilt on each run, and checks start in the order it yields them.
            Checks = _systemCheckProvider.Value.ToList();

            foreach (ISystemCheck check in Checks)
            {
                check.Run(serSystem, systemAddress);
            }

            return Task.CompletedTask;
        }
    }
}
