using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Transport;
using Xunit;

// The tests that name a run's seed (SERENITY_SEED, one per process) don't run beside the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dranetia.Serenity.Tests
{
    // One run, several processes: each process of the run (here an application domain of its own, whose statics are
    // its own as a process's are) holds the seeded system, and what one writes the others and the next start read.
    public class RunStateTests
    {
        static RunStateTests() => TestSupport.PresentationCoreSignatures.Resolve();

        [Fact]
        public async Task An_event_acknowledged_in_one_process_is_seen_by_a_running_one_and_by_the_next_start()
        {
            using (var run = new Run("127.0.0.21"))
            {
                var running = run.NewProcess();
                Assert.Equal("ack_needed", running.Listen("127.0.0.21"));

                var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.21", "admin", "admin-pw", 443, true, "client")).GetSystemAsync();
                var seeded = (await system.GetRetroactiveWebSocketEvents(10)).Single(e => e.Situation_Type == "system/alarm_active");
                Assert.True((await seeded.AcknowledgeAsync()).Success);

                Assert.Equal("acked", running.AckState("127.0.0.21"));
                Assert.Equal("acked", running.Received(TimeSpan.FromSeconds(5)));
                Assert.Equal("acked", run.NewProcess().AckState("127.0.0.21"));
            }
        }

        [Fact]
        public async Task An_acknowledgement_in_one_process_survives_a_silence_another_makes_through_an_event_it_held_from_before()
        {
            using (var run = new Run("127.0.0.22"))
            {
                var other = run.NewProcess();
                other.Hold("127.0.0.22", "system/input_active");

                var system = await (await new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync("127.0.0.22", "admin", "admin-pw", 443, true, "client")).GetSystemAsync();
                var gate = (await system.GetRetroactiveWebSocketEvents(10)).Single(e => e.Situation_Type == "system/alarm_active");
                Assert.True((await gate.AcknowledgeAsync()).Success);
                Thread.Sleep(100);
                Assert.True(other.SilenceHeld(60));

                Assert.Equal("acked silenced", new RunProcess().AckStates("127.0.0.22"));
                Assert.Equal("acked silenced", other.AckStates("127.0.0.22"));
                Assert.Equal("acked silenced", run.NewProcess().AckStates("127.0.0.22"));
            }
        }

        [Fact]
        public void Saves_two_processes_make_within_a_second_both_reach_the_next_start()
        {
            using (var run = new Run("127.0.0.23"))
            {
                var one = run.NewProcess();
                var other = run.NewProcess();
                one.HoldResource("127.0.0.23", "Gate encoder");
                other.HoldResource("127.0.0.23", "Yard");

                Assert.True(one.RenameHeld("Dock encoder"));
                Assert.True(other.RenameHeld("Dock"));

                Assert.Equal("Dock encoder: Gate Dock", run.NewProcess().Names("127.0.0.23"));
                Assert.Equal("Dock encoder: Gate Dock", other.Names("127.0.0.23"));
            }
        }

        [Fact]
        public void Fields_two_processes_save_of_one_resource_within_a_second_both_reach_the_next_start()
        {
            using (var run = new Run("127.0.0.25"))
            {
                var one = run.NewProcess();
                var other = run.NewProcess();
                one.HoldResource("127.0.0.25", "Gate");
                other.HoldResource("127.0.0.25", "Gate");

                Assert.True(other.NumberHeld(42));
                Assert.True(one.RenameHeld("Dock"));

                Assert.Equal("Gate encoder: Dock42 Yard", run.NewProcess().Names("127.0.0.25"));
            }
        }

        [Fact]
        public void An_edit_not_saved_yet_outlasts_a_request_that_reads_another_process_s_save()
        {
            using (var run = new Run("127.0.0.26"))
            {
                var one = run.NewProcess();
                var other = run.NewProcess();
                one.HoldResource("127.0.0.26", "Gate");
                other.HoldResource("127.0.0.26", "Gate");

                one.RenameHeld("Dock", false);
                Assert.True(other.NumberHeld(42));
                one.Names("127.0.0.26");
                Assert.True(one.SaveHeld());

                Assert.Equal("Gate encoder: Dock42 Yard", run.NewProcess().Names("127.0.0.26"));
            }
        }

        [Fact]
        public void An_edit_not_saved_is_not_written_by_the_watch()
        {
            using (var run = new Run("127.0.0.27"))
            {
                var one = run.NewProcess();
                one.HoldResource("127.0.0.27", "Gate");

                one.RenameHeld("Dock", false);
                Thread.Sleep(1500);

                Assert.Equal("Gate encoder: Gate Yard", run.NewProcess().Names("127.0.0.27"));
            }
        }

        [Fact]
        public void Event_settings_saved_in_one_process_reach_the_next_start()
        {
            using (var run = new Run("127.0.0.28"))
            {
                run.NewProcess().SaveMaxEvents("127.0.0.28", 500);

                Assert.Equal(500, run.NewProcess().MaxEvents("127.0.0.28"));
            }
        }

        [Fact]
        public void A_password_changed_right_after_another_process_wrote_opens_the_next_start()
        {
            using (var run = new Run("127.0.0.24"))
            {
                var one = run.NewProcess();
                var other = run.NewProcess();
                one.HoldUser("127.0.0.24");
                other.HoldResource("127.0.0.24", "Yard");

                Assert.True(other.RenameHeld("Dock"));
                one.ChangeHeldPassword("admin-pw", "new-pw");

                Assert.True(run.NewProcess().LogsIn("127.0.0.24", "new-pw"));
            }
        }

        /// <summary>A run of its own: a seed on a free port of this machine, and at the end neither seed nor state is left.</summary>
        internal sealed class Run : IDisposable
        {
            private readonly string _seed = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");

            public Run(string address)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                File.WriteAllText(_seed, @"{ ""systems"": [ { ""name"": ""Run"", ""address"": """ + address + @""", ""port"": " + port + @",
                  ""roles"": [ { ""name"": ""administrator"", ""privileges"": [ ""FULLRIGHTS"" ] } ],
                  ""users"": [ { ""name"": ""admin"", ""password"": ""admin-pw"", ""roles"": [ ""administrator"" ] } ],
                  ""devices"": [ { ""name"": ""Gate encoder"", ""ip"": ""192.0.2.10"", ""type"": ""Encoder"", ""dataSources"": [ { ""name"": ""Gate"" }, { ""name"": ""Yard"" } ] } ],
                  ""situations"": [ { ""type"": ""system/alarm_active"", ""name"": ""Alarm"", ""notify"": true, ""ackNeeded"": true },
                                    { ""type"": ""system/input_active"", ""name"": ""Input"", ""notify"": true, ""ackNeeded"": true } ],
                  ""events"": [ { ""situation"": ""system/alarm_active"", ""source"": ""Gate"", ""time"": 5 },
                                { ""situation"": ""system/input_active"", ""source"": ""Yard"", ""time"": 4 } ] } ] }");
                Environment.SetEnvironmentVariable("SERENITY_SEED", _seed);
            }

            public string StatePath => Path.ChangeExtension(_seed, ".state.json");

            /// <summary>Another process of the run, started now.</summary>
            public RunProcess NewProcess()
            {
                var domain = AppDomain.CreateDomain("run process " + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
                return (RunProcess)domain.CreateInstanceAndUnwrap(typeof(RunProcess).Assembly.FullName, typeof(RunProcess).FullName);
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("SERENITY_SEED", null);
                File.Delete(_seed);
                File.Delete(StatePath);
            }
        }

        /// <summary>What a process of the run does through the SDK, called from the test's process.</summary>
        internal sealed class RunProcess : MarshalByRefObject
        {
            private readonly List<string> _received = new List<string>();
            private ISerEvent _held;
            private object _resource;

            static RunProcess() => TestSupport.PresentationCoreSignatures.Resolve();

            private static ISerSystem Login(string address, string password = "admin-pw") =>
                new SerClientFactory(null, new SerenitySerializer()).CreateClientAsync(address, "admin", password, 443, true, "other").Result.GetSystemAsync().Result;

            /// <summary>Subscribes to the system's events; answers the seeded event's state.</summary>
            public string Listen(string address)
            {
                var system = Login(address);
                var notifier = system.GetSerEventNotifierAsync(true).Result;
                notifier.OnEventReceived += (s, e) =>
                {
                    lock (_received)
                    {
                        _received.Add(e.Ack_State);
                    }
                };
                notifier.SubscribeForNotifications();
                return AckState(address);
            }

            public string AckState(string address) =>
                Login(address).GetRetroactiveWebSocketEvents(10).Result.Single(e => e.Situation_Type == "system/alarm_active").Ack_State;

            /// <summary>The states of the seeded events, in the order of their situations.</summary>
            public string AckStates(string address) => string.Join(" ", Login(address).GetRetroactiveWebSocketEvents(10).Result
                .Where(e => e.Situation_Type == "system/alarm_active" || e.Situation_Type == "system/input_active").OrderBy(e => e.Situation_Type).Select(e => e.Ack_State));

            /// <summary>Keeps the event of the situation given, as a client holds what it was answered.</summary>
            public void Hold(string address, string situationType) =>
                _held = Login(address).GetRetroactiveWebSocketEvents(10).Result.Single(e => e.Situation_Type == situationType);

            public bool SilenceHeld(int seconds) => _held.SilenceAsync(seconds).Result.Success;

            /// <summary>Keeps the seeded device, or its data source, of the name given, as a client holds what it was answered.</summary>
            public void HoldResource(string address, string name)
            {
                var device = Login(address).GetDevicesAsync().Result.Single();
                _resource = device.Name == name ? (object)device : device.GetDataSourcesAsync().Result.Single(d => d.Name == name);
            }

            public void SaveMaxEvents(string address, int maxEvents)
            {
                var settings = Login(address).GetEventConfig().Result;
                settings.MaxEvents = maxEvents;
                settings.SaveAsync().Wait();
            }

            public int? MaxEvents(string address) => Login(address).GetEventConfig().Result.MaxEvents;

            /// <summary>Keeps the logged-in user, as a client holds what it was answered.</summary>
            public void HoldUser(string address) => _resource = Login(address).GetUserAsync().Result;

            public void ChangeHeldPassword(string currentPassword, string newPassword) => ((ISerUser)_resource).ChangePassword(currentPassword, newPassword).Wait();

            public bool LogsIn(string address, string password)
            {
                try
                {
                    return Login(address, password) != null;
                }
                catch (SerenityException)
                {
                    return false;
                }
            }

            /// <summary>Renames the resource held and saves it (unless told not to).</summary>
            public bool RenameHeld(string name, bool save = true)
            {
                if (_resource is ISerDevice device)
                {
                    device.Name = name;
                }
                else
                {
                    ((ISerDataSource)_resource).Name = name;
                }

                return !save || SaveHeld();
            }

            public bool SaveHeld() => ((IModifiableResource)_resource).SaveAsync().Result;

            /// <summary>Numbers the data source held and saves it.</summary>
            public bool NumberHeld(int number)
            {
                ((ISerDataSource)_resource).Number = number;
                return ((IModifiableResource)_resource).SaveAsync().Result;
            }

            /// <summary>The seeded device's name and its data sources' names (each with its number, if it has one).</summary>
            public string Names(string address)
            {
                var device = Login(address).GetDevicesAsync().Result.Single();
                return device.Name + ": " + string.Join(" ", device.GetDataSourcesAsync().Result.Select(d => d.Name + d.Number));
            }

            /// <summary>The state of the first event that reached the subscriber, waiting at most the time given.</summary>
            public string Received(TimeSpan wait)
            {
                for (var end = DateTime.UtcNow + wait; DateTime.UtcNow < end; Thread.Sleep(50))
                {
                    lock (_received)
                    {
                        if (_received.Count > 0)
                        {
                            return _received[0];
                        }
                    }
                }

                return null;
            }
        }
    }
}
