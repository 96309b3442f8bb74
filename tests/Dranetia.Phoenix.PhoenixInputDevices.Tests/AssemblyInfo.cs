using Xunit;

// The input devices keep their dead zone in a static (JoystickDataBase.Slice) that each device and mode sets, so
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
