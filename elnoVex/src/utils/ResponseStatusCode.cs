// The engine names the status of a response it builds locally ResponseStatusCode; it is the protocol's Status.
global using ResponseStatusCode = elnoVex.utils.Status;
