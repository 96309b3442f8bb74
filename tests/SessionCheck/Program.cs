// A second process of a run, as a plug-in host process is: it opens a session on the seeded system (SERENITY_SEED)
// from the base address and token that the client hands its plug-ins, through the plug-ins' server wrapper, and
// prints the session's user (exit 0), or exits 1 when the system refuses the token.
using System;
using Dranetia.Phoenix.Shared.PublicWrappers;

internal static class Program
{
    private static int Main(string[] args)
    {
        // Mono has no WPF: the bare types that the SDK stand-in's signatures name (TestSupport).
        TestSupport.PresentationCoreSignatures.Resolve();
        var wrapper = new SerenityAccessWrapper();
        if (!wrapper.Authenticate(args[0], args[1]).Result)
        {
            return 1;
        }

        Console.WriteLine(wrapper.SecurityManager.SerUser.Name);
        return 0;
    }
}
