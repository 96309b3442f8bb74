// Stand-in for Prism 5's Microsoft.Practices.Prism.Commands and .Mvvm names, which 002 uses: the same behaviour
// as this stand-in's Prism.Commands and Prism.Mvvm types.
using System;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand : global::Prism.Commands.DelegateCommand
    {
        public DelegateCommand(Action executeMethod) : base(executeMethod) { }
    }
}

namespace Microsoft.Practices.Prism.Mvvm
{
    public abstract class BindableBase : global::Prism.Mvvm.BindableBase
    {
    }
}
