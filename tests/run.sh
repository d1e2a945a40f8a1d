#!/usr/bin/env bash
# Builds the library and the tests, then runs every test with xunit's console runner under Mono
# inside a virtual X display (WinForms needs one).
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -c Release -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
status=0
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none "$@" | tee "$out" || status=$?
# The runner's summary as the plain closing line "N passed, N failed".
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$out" |
  while read -r total errors failed skipped; do
    echo "$((total - errors - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
  done
rm -f "$out"
exit $status
