#!/usr/bin/env bash
# Restores, builds and runs every test: the one command that the README names and .ci/run calls.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Phoenix.sln -c Debug -nologo -v:q
# The registry tests write HKEY_LOCAL_MACHINE and HKEY_CURRENT_USER into a folder of their own.
export MONO_REGISTRY_PATH="$(mktemp -d)"
export MONO_IOMAP=all
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
mkdir -p TestResults
timeout 1800 xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/*/bin/Debug/*.Tests.dll \
  -noshadow -xml TestResults/results.xml
