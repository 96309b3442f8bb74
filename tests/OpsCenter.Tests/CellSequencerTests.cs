using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Serenity.Server;
using Dranetia.Serenity.Transport;
using GongSolutions.Wpf.DragDrop;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // A sequence tab: the grid starts full, then every dwell time one cell takes the next source, until paused.
    public class CellSequencerTests
    {
        [Fact]
        public void The_sequence_fills_the_grid_then_replaces_one_cell_per_dwell_until_paused()
        {
            var scheduler = new HistoricalScheduler();
            var schedulers = Substitute.For<ISchedulerFactory>();
            schedulers.GetUIScheduler().Returns(scheduler);
            var tabMode = new SequenceTabModeModel { DwellTime = 10, ReplacementMethod = ReplacementMethodType.ONE_AT_A_TIME };
            var host = new GridHost(2, "A", "B", "C");
            var sequencer = new CellSequencer(tabMode, schedulers) { Host = host };

            sequencer.StartSequence();
            Assert.True(host.IsPlaying);
            Assert.Equal(new[] { "A", "B" }, Names(sequencer.ActiveDataSources));

            scheduler.AdvanceBy(TimeSpan.FromSeconds(9));
            Assert.Equal(2, host.Loads.Count);
            scheduler.AdvanceBy(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "C", "B" }, Names(sequencer.ActiveDataSources));
            scheduler.AdvanceBy(TimeSpan.FromSeconds(10));
            Assert.Equal(new[] { "C", "A" }, Names(sequencer.ActiveDataSources));
            Assert.Equal(new[] { "0:A", "1:B", "0:C", "1:A" }, host.Loads);
            Assert.Equal(new[] { true, false, true }, host.Sources.Select(s => s.IsActiveInSequence));

            sequencer.PauseSequence();
            scheduler.AdvanceBy(TimeSpan.FromMinutes(1));
            Assert.False(host.IsPlaying);
            Assert.Empty(sequencer.ActiveDataSources);
            Assert.Equal(4, host.Loads.Count);
            Assert.DoesNotContain(host.Sources, s => s.IsActiveInSequence);
            sequencer.Dispose();
        }

        [Fact]
        public void A_cell_load_still_pending_when_the_sequence_is_paused_and_played_again_leaves_the_new_grid_alone()
        {
            // The held loads finish on this thread, as the tab's loads finish on its dispatcher.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                var scheduler = new HistoricalScheduler();
                var schedulers = Substitute.For<ISchedulerFactory>();
                schedulers.GetUIScheduler().Returns(scheduler);
                var tabMode = new SequenceTabModeModel { DwellTime = 10, ReplacementMethod = ReplacementMethodType.ONE_AT_A_TIME };
                var host = new GridHost(2, "A", "B", "C");
                var sequencer = new CellSequencer(tabMode, schedulers) { Host = host };
                sequencer.StartSequence();

                host.HoldLoads = true;
                scheduler.AdvanceBy(TimeSpan.FromSeconds(10));
                sequencer.PauseSequence();
                sequencer.StartSequence();
                host.HoldLoads = false;
                host.ReleaseLoads();
                Assert.Equal(new[] { "0:A", "1:B", "0:C", "0:C", "1:A" }, host.Loads);
                Assert.Equal(new[] { "C", "A" }, Names(sequencer.ActiveDataSources));

                scheduler.AdvanceBy(TimeSpan.FromSeconds(10));
                Assert.Equal(new[] { "B", "A" }, Names(sequencer.ActiveDataSources));
                Assert.Equal(new[] { true, true, false }, host.Sources.Select(s => s.IsActiveInSequence));
                sequencer.Dispose();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        [Fact]
        public async Task Sources_dropped_together_on_the_sequence_list_keep_their_order()
        {
            string host = "sequence-" + Guid.NewGuid().ToString("N");
            var store = SerenityStore.ForHost(host);
            store.AddUser("operator", "pw");
            var first = store.AddDataSource("Gate", 1);
            var second = store.AddDataSource("Dock", 2);
            await (await new SerClientFactory(null, new SerenitySerializer())
                .CreateClientAsync(host, "operator", "pw", 443, true, "client")).GetSystemAsync();
            var schedulers = Substitute.For<ISchedulerFactory>();
            var tabMode = new SequenceTabModeModel();
            var sequence = new SequenceTabModeViewModel(new SecurityManager(new SerRepository()), schedulers, tabMode, null, new CellSequencer(tabMode, schedulers)) { IsEditMode = true };
            var drop = Substitute.For<IDropInfo>();
            drop.InsertIndex.Returns(0);

            sequence.DataSourcesDroppedCommand.Execute(new DataSourceArgs
            {
                DropInfo = drop,
                LaunchDataSources = new List<IDataSourceStartInfo> { new DataSourceStartInfo(first.ID), new DataSourceStartInfo(second.ID) }
            });
            for (int i = 0; i < 100 && sequence.SequenceTabMode.DataSources.Count < 2; i++)
            {
                await Task.Delay(50);
            }

            Assert.Equal(new[] { "Gate", "Dock" }, Names(sequence.SequenceTabMode.DataSources));
        }

        private static string[] Names(IEnumerable<DataSourceModel> sources) => sources.Select(s => s.Name).ToArray();

        // The tab that hosts the sequence (SequenceTabModeViewModel in the program): its cells load what they are given.
        private class GridHost : ICellSequencerHost
        {
            public GridHost(int cells, params string[] names)
            {
                CellCount = cells;
                Sources = names.Select(n => new DataSourceModel { Name = n }).ToList();
            }

            public List<DataSourceModel> Sources { get; }
            public List<string> Loads { get; } = new List<string>();
            private readonly List<TaskCompletionSource<bool>> _heldLoads = new List<TaskCompletionSource<bool>>();
            public bool HoldLoads { get; set; }
            public bool IsPlaying { get; set; }
            public DataSourceModel LastDataSourceStreamed { get; set; }
            public IReadOnlyList<DataSourceModel> DataSourcesToSequence => Sources;
            public int CellCount { get; }
            public ICellSequencer CellSequencer => null;
            public SequenceTabModeModel SequenceTabMode => null;

            public Task<bool> LoadCellAsync(int layoutCellIndex, DataSourceModel dataSource, bool selectCell = false)
            {
                Loads.Add(layoutCellIndex + ":" + dataSource.Name);
                if (!HoldLoads)
                {
                    return Task.FromResult(true);
                }

                var load = new TaskCompletionSource<bool>();
                _heldLoads.Add(load);
                return load.Task;
            }

            // Finishes the held loads in the order they were asked for.
            public void ReleaseLoads()
            {
                var loads = _heldLoads.ToList();
                _heldLoads.Clear();
                loads.ForEach(load => load.SetResult(true));
            }

            public void OnSequenceStarting() { }
            public Task CloseCell(DataSourceModel dataSource) => Task.CompletedTask;
            public int? GetNextEmptyCellIndex(int startIndex) => null;
            public int? IsDataSourceStreaming(DataSourceModel dataSource) => null;
            public string GetDataSourceIdByCellIndex(int cellIndex) => null;
            public Task CloseCell(int cellIndex) => Task.CompletedTask;
            public void RemoveDataSourceFromSequence(DataSourceModel dataSource) { }
        }
    }
}
