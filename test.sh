#!/usr/bin/env bash
# Restores, builds and runs every test: the one command that the README names and .ci/run calls.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build Phoenix.sln -c Debug -nologo -v:q || exit 1
# The registry tests write HKEY_LOCAL_MACHINE and HKEY_CURRENT_USER into a folder of their own.
export MONO_REGISTRY_PATH="$(mktemp -d)"
export MONO_IOMAP=all
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48"
mkdir -p TestResults
# Each test assembly runs in a process of its own, in its own folder and without a separate application domain
# (Mono can hang unloading one), and is stopped after 10 minutes.
all=0 errors=0 failed=0 skipped=0 status=0
for dll in tests/*/bin/Debug/*.Tests.dll; do
  dir=$(dirname "$dll") name=$(basename "$dll" .dll)
  cp "$runner"/xunit.* "$dir"/
  out=$( (cd "$dir" && timeout 600 xvfb-run -a mono xunit.console.exe "$name.dll" -noshadow -noappdomain \
    -xml "$OLDPWD/TestResults/$name.xml") 2>&1 )
  echo "$out"
  line=$(echo "$out" | grep -E "^\s+$name\s+Total:" || true)
  if [ -z "$line" ]; then echo "$name: no result"; errors=$((errors + 1)); status=1; continue; fi
  read -r t e f s <<<"$(echo "$line" | sed -E 's/.*Total: *([0-9]+), Errors: *([0-9]+), Failed: *([0-9]+), Skipped: *([0-9]+).*/\1 \2 \3 \4/')"
  all=$((all + t)) errors=$((errors + e)) failed=$((failed + f)) skipped=$((skipped + s))
done
echo "GRAND TOTAL: $all $errors $failed $skipped"
# The result counts decide, not Mono's exit code: Mono now and then fails on exit after the runner has reported.
[ $((errors + failed)) -gt 0 ] && status=1
exit $status
